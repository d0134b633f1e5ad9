// Stand-in for the suite's unit conversion constants (Torrimex.Obdatra.UnitConversionConstants), written from the Radar application's calls.
namespace Torrimex.Obdatra.UnitConversionConstants
{
    internal static class Namespace { }
}
