// Stand-in for the suite's namespace Torrimex.Obdatra.Common.UI.Flexi.UI.Legend, which the Radar application imports.
namespace Torrimex.Obdatra.Common.UI.Flexi.UI.Legend
{
    internal static class Namespace
    {
    }
}
