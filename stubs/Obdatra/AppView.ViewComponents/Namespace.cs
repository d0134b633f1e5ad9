// Stand-in for the suite's namespace Torrimex.Obdatra.AppView.ViewComponents (imported by the Radar application's controller files; no type of it is used).
namespace Torrimex.Obdatra.AppView.ViewComponents
{
    internal static class Namespace
    {
    }
}
