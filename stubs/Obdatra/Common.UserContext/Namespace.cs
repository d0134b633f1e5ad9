// Stand-in for the suite's namespace Torrimex.Obdatra.Common.UserContext, which the Radar application imports.
namespace Torrimex.Obdatra.Common.UserContext
{
    internal static class Namespace
    {
    }
}
