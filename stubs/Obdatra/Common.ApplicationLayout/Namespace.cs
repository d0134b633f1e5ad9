// Stand-in for the suite's namespace Torrimex.Obdatra.Common.ApplicationLayout, which the Radar application imports.
namespace Torrimex.Obdatra.Common.ApplicationLayout
{
    internal static class Namespace
    {
    }
}
