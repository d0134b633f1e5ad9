// Stand-in for the suite's radar server's shared module events (Torrimex.Obdatra.SharedModuleHandlerInterfaces.RadarServer.EventMediatorEvents), written from the Radar application's calls.
namespace Torrimex.Obdatra.SharedModuleHandlerInterfaces.RadarServer.EventMediatorEvents
{
    internal static class Namespace { }
}
