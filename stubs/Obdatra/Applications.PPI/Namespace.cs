// Stand-in for the suite's namespace Torrimex.Obdatra.Applications.PPI (imported by the Radar application's canvas files; no type of it is used).
namespace Torrimex.Obdatra.Applications.PPI
{
    internal static class Namespace
    {
    }
}
