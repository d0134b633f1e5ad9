// Stand-in for the suite's shared module handler interfaces (Torrimex.Obdatra.SharedModuleHandlerInterfaces), written from the Radar application's calls.
namespace Torrimex.Obdatra.SharedModuleHandlerInterfaces
{
    internal static class Namespace { }
}
