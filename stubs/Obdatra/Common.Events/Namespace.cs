// Stand-in for the suite's namespace Torrimex.Obdatra.Common.Events, which the Radar application imports.
namespace Torrimex.Obdatra.Common.Events
{
    internal static class Namespace
    {
    }
}
