// Stand-in for the suite's route display (Torrimex.Obdatra.RouteUI), written from the Radar application's calls.
namespace Torrimex.Obdatra.RouteUI
{
    internal static class Namespace { }
}
