// Stand-in for the suite's quantities and units (Torrimex.Obdatra.Quantities), written from the Radar application's calls.
namespace Torrimex.Obdatra.Quantities
{
    internal static class Namespace { }
}
