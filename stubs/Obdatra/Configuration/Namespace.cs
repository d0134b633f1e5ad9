// Stand-in for the suite's configuration (Torrimex.Obdatra.Configuration), written from the Radar application's calls.
namespace Torrimex.Obdatra.Configuration
{
    internal static class Namespace { }
}
