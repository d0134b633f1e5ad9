// Stand-in for the suite's namespace Torrimex.Obdatra.PresentationParameters, which the Radar application imports.
namespace Torrimex.Obdatra.PresentationParameters
{
    internal static class Namespace
    {
    }
}
