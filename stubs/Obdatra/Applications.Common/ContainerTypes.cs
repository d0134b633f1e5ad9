// Stand-in for the suite's application container (Torrimex.Obdatra.Applications.Common): pane requests and availability, written from the Radar application's calls.
using System;

namespace Torrimex.Obdatra.Applications.Common
{
    /// <summary>The container's request to show an application's pane.</summary>
    public class ChangePaneContentsEventArgs : EventArgs
    {
    }

    /// <summary>Why an application cannot show its pane.</summary>
    public enum AppUnavailableReason
    {
        None,
        NetworkConnectorNotAvailable,
        NavServersNotAvailable
    }

    /// <summary>Whether this station's network connection is up. This program runs on one station: it is, unless set otherwise.</summary>
    public sealed class NetworkAvailabilityHandler
    {
        private static readonly NetworkAvailabilityHandler _instance = new NetworkAvailabilityHandler();

        private NetworkAvailabilityHandler()
        {
            IsNetworkAvailable = true;
        }

        public static NetworkAvailabilityHandler Instance
        {
            get { return _instance; }
        }

        public bool IsNetworkAvailable { get; set; }
    }
}
