// Stand-in for the suite's settings (Torrimex.Obdatra.Settings), written from the Radar application's calls.
namespace Torrimex.Obdatra.Settings
{
    internal static class Namespace { }
}
