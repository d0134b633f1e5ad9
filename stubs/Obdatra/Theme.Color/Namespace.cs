// Stand-in for the suite's namespace Torrimex.Obdatra.Theme.Color, which the Radar application imports.
namespace Torrimex.Obdatra.Theme.Color
{
    internal static class Namespace
    {
    }
}
