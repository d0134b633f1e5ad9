// Stand-in for the suite's namespace Torrimex.Obdatra.Common.JPL, which the Radar application imports.
namespace Torrimex.Obdatra.Common.JPL
{
    internal static class Namespace
    {
    }
}
