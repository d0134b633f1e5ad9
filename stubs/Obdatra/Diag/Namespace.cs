// Stand-in for the suite's namespace Torrimex.Obdatra.Diag (imported by the Radar application's canvas files; no type of it is used).
namespace Torrimex.Obdatra.Diag
{
    internal static class Namespace
    {
    }
}
