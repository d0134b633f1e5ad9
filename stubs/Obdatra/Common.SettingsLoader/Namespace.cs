// Stand-in for the suite's settings loader (Torrimex.Obdatra.Common.SettingsLoader), written from the Radar application's calls.
namespace Torrimex.Obdatra.Common.SettingsLoader
{
    internal static class Namespace { }
}
