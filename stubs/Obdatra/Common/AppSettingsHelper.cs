// Stand-in for the suite's application settings (Torrimex.Obdatra.Common.AppSettingsHelper), written from the Radar application's calls.
using System;
using System.Configuration;
using System.Globalization;

namespace Torrimex.Obdatra.Common
{
    /// <summary>The product the suite runs as; it decides, among other things, which zoom key zooms in.</summary>
    public enum ProductCode
    {
        X1
    }

    /// <summary>The host's application settings (its .config file's appSettings), each with its default.</summary>
    public static class AppSettingsHelper
    {
        /// <summary>Milliseconds between updates of browsed information (the status bar).</summary>
        public static int BrowseTimerInterval
        {
            get { return Read("BrowseTimerInterval", 500); }
        }

        /// <summary>Milliseconds between redraws of a chart canvas.</summary>
        public static int ChartRedrawParameter
        {
            get { return Read("ChartRedrawParameter", 100); }
        }

        public static ProductCode Product
        {
            get { return Read("Product", ProductCode.X1); }
        }

        /// <summary>The radar picture's azimuth calibration, in 4096ths of a turn.</summary>
        public static int RadarAzimuthCalib
        {
            get { return Read("RadarAzimuthCalib", 0); }
        }

        public static int RadarRedrawPolicy
        {
            get { return Read("RadarRedrawPolicy", 0); }
        }

        /// <summary>The radar picture's zoom calibration (1: none).</summary>
        public static double RadarZoomCalib
        {
            get { return Read("RadarZoomCalib", 1.0); }
        }

        /// <summary>True to use the radar menus whatever the radar's state.</summary>
        public static bool DebugRadar
        {
            get { return Read("DebugRadar", false); }
        }

        /// <summary>The value of a key of the host's application settings, or the default when it has none.</summary>
        internal static T Read<T>(string key, T defaultValue)
        {
            string text = ConfigurationManager.AppSettings[key];
            if (string.IsNullOrEmpty(text))
            {
                return defaultValue;
            }
            return typeof(T).IsEnum
                ? (T)Enum.Parse(typeof(T), text, true)
                : (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
