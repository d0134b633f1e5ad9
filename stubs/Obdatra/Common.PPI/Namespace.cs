// Stand-in for the suite's namespace Torrimex.Obdatra.Common.PPI (imported by the Radar application's canvas files; no type of it is used).
namespace Torrimex.Obdatra.Common.PPI
{
    internal static class Namespace
    {
    }
}
