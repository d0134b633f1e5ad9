// Stand-in for the suite's quantities and units (Torrimex.Obdatra.Common.Quantities), written from the Radar application's calls.
namespace Torrimex.Obdatra.Common.Quantities
{
    internal static class Namespace { }
}
