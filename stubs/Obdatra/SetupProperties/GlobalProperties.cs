// Stand-in for the suite's setup properties (Torrimex.Obdatra.SetupProperties), written from the Radar application's calls.
using Torrimex.Obdatra.Common;

namespace Torrimex.Obdatra.SetupProperties
{
    /// <summary>The suite's display setup, read once from the host's application settings, each with its default.</summary>
    public sealed class GlobalProperties
    {
        private static readonly GlobalProperties _instance = new GlobalProperties();

        private GlobalProperties()
        {
            NavigationLookAheadDistance = AppSettingsHelper.Read("NavigationLookAheadDistance", 50);
            NavigationCenterCircleToUpdate = AppSettingsHelper.Read("NavigationCenterCircleToUpdate", 30);
            PositionBearingMode = AppSettingsHelper.Read("PositionBearingMode", BearingMode.True);
        }

        public static GlobalProperties Instance
        {
            get { return _instance; }
        }

        /// <summary>How far ahead of own ship a look-ahead view reaches, in percent of the view's radius.</summary>
        public int NavigationLookAheadDistance { get; private set; }

        /// <summary>How far own ship may move from the view's centre before the view follows, in percent of its radius.</summary>
        public int NavigationCenterCircleToUpdate { get; private set; }

        public BearingMode PositionBearingMode { get; private set; }
    }
}
