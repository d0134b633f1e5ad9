// Stand-in for the suite's unit conversion constants (Torrimex.Obdatra.Common.UnitConversion.Constants), written from the Radar application's calls.
namespace Torrimex.Obdatra.Common.UnitConversion.Constants
{
    internal static class Namespace { }
}
