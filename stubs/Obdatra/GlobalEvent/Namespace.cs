// Stand-in for the suite's namespace Torrimex.Obdatra.GlobalEvent, which the Radar application imports.
namespace Torrimex.Obdatra.GlobalEvent
{
    internal static class Namespace
    {
    }
}
