// Stand-in for the suite's namespace Torrimex.Obdatra.CommandQueue, which the Radar application imports.
namespace Torrimex.Obdatra.CommandQueue
{
    internal static class Namespace
    {
    }
}
