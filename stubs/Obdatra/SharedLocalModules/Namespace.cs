// Stand-in for the suite's shared local modules (Torrimex.Obdatra.SharedLocalModules), written from the Radar application's calls.
namespace Torrimex.Obdatra.SharedLocalModules
{
    internal static class Namespace { }
}
