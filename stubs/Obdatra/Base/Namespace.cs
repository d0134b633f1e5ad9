// Stand-in for the suite's namespace Torrimex.Obdatra.Base (imported by the Radar application's canvas files; no type of it is used).
namespace Torrimex.Obdatra.Base
{
    internal static class Namespace
    {
    }
}
