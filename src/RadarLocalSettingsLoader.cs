using Torrimex.Toolkit.SettingsLoader;

namespace Torrimex.Obdatra.Applications.Radar
{
    /// <summary>
    /// Loads the Radar application's local settings (the controller's properties marked with
    /// SettingsLoaderAttribute) and gives the defaults of the settings it reads by key.
    /// </summary>
    public sealed class RadarLocalSettingsLoader : SettingsLoaderBase
    {
    }
}
