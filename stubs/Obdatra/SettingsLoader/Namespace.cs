// Stand-in for the suite's settings loader (Torrimex.Obdatra.SettingsLoader), written from the Radar application's calls.
namespace Torrimex.Obdatra.SettingsLoader
{
    internal static class Namespace { }
}
