// Stand-in for the suite's application container UI (Torrimex.Obdatra.Applications.Common.UI), written from the Radar application's calls.
namespace Torrimex.Obdatra.Applications.Common.UI
{
    internal static class Namespace { }
}
