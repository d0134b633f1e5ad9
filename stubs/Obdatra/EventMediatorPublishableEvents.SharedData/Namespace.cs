// Stand-in for the suite's published events' shared data (Torrimex.Obdatra.EventMediatorPublishableEvents.SharedData), written from the Radar application's calls.
namespace Torrimex.Obdatra.EventMediatorPublishableEvents.SharedData
{
    internal static class Namespace { }
}
