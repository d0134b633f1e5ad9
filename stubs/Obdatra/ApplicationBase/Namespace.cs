// Stand-in for the suite's application base (Torrimex.Obdatra.ApplicationBase), written from the Radar application's calls.
namespace Torrimex.Obdatra.ApplicationBase
{
    internal static class Namespace { }
}
