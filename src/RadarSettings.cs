using System;
using System.Configuration;
using System.Globalization;
using System.Reflection;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.Applications.Radar
{
    /// <summary>
    /// The radar canvas's settings: the local radar settings and the target display settings.
    /// </summary>
    public class RadarSettings : RadarDefaultSettings, ISharedTargetUISettings
    {
        public bool ShowMarpaTargetData { get; set; }
        public bool ShowCPA { get; set; }
        public bool ShowTargetHistory { get; set; }
        public bool ShowMarpaTargets { get; set; } = true;

        /// <summary>
        /// Takes each radar setting that the configuration gives under "Radar" and the setting's name
        /// (for example "RadarOrientation"); the others keep their defaults.
        /// </summary>
        public void LoadSettingsFromConfig()
        {
            // GetProperties on the interface yields only the members declared on IRadarSettings.
            // The target display flags in this class are never read from configuration.
            foreach (PropertyInfo property in typeof(IRadarSettings).GetProperties())
            {
                string text = ConfigurationManager.AppSettings["Radar" + property.Name];
                if (text == null) continue;

                // Enum names are parsed case-sensitively. Other values use the invariant culture,
                // so "0.5" reads the same on every locale. Text that fails to parse throws and
                // stops the loop, so the remaining keys are left unread.
                object value = property.PropertyType.IsEnum
                    ? Enum.Parse(property.PropertyType, text)
                    : Convert.ChangeType(text, property.PropertyType, CultureInfo.InvariantCulture);
                property.SetValue(this, value, null);
            }
        }
    }
}
