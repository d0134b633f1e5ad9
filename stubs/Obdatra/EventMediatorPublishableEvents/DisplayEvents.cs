// Stand-in for the display's published events (Torrimex.Obdatra.EventMediatorPublishableEvents), written from the Radar application's calls.

using System;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    /// <summary>The floating EBL's centre was placed at a position.</summary>
    public class LocalEBLFloatCenterEventArgs : EventArgs
    {
        public LocalEBLFloatCenterEventArgs(GlobePoint position)
        {
            Position = position;
        }

        public GlobePoint Position { get; }
    }

    /// <summary>The floating EBL's centre was moved a step by the arrow keys.</summary>
    public class LocalEBLFloatCenterMovedEventArgs : EventArgs
    {
        public LocalEBLFloatCenterMovedEventArgs(MoveEnum direction)
        {
            Direction = direction;
        }

        public MoveEnum Direction { get; }
    }

    /// <summary>The debug setting for the second route display was switched.</summary>
    public class AWRouteV2EnabledEventArgs : EventArgs
    {
        public AWRouteV2EnabledEventArgs(bool enabled)
        {
            Enabled = enabled;
        }

        public bool Enabled { get; }
    }
}
