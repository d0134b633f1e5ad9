// Stand-in for the suite's application container (Torrimex.Obdatra.Applications.Common), written from the Radar application's calls.
namespace Torrimex.Obdatra.Applications.Common
{
    internal static class Namespace { }
}
