// Stand-in for the suite's voyage control (Torrimex.Obdatra.VoyageControl), written from the Radar application's calls.
namespace Torrimex.Obdatra.VoyageControl
{
    internal static class Namespace { }
}
