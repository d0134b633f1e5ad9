// Stand-in for the suite's configuration (Torrimex.Obdatra.Common.Configuration), written from the Radar application's calls.
namespace Torrimex.Obdatra.Common.Configuration
{
    internal static class Namespace { }
}
