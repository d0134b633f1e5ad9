// Stand-in for the suite's namespace Torrimex.Obdatra.AppViewComponents (imported by the Radar application's controller files; no type of it is used).
namespace Torrimex.Obdatra.AppViewComponents
{
    internal static class Namespace
    {
    }
}
