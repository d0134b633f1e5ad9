// Stand-in for the navigation's published events (Torrimex.Obdatra.EventMediatorPublishableEvents), written from the Radar application's calls.

using System;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    /// <summary>A route was added, deleted or made the active route.</summary>
    public class LocalRouteEventArgs : EventArgs
    {
        public LocalRouteEventArgs(Guid id, LocalRouteEventTypeEnum type, string settingsID)
        {
            Id = id;
            Type = type;
            SettingsID = settingsID;
        }

        public Guid Id { get; }

        public LocalRouteEventTypeEnum Type { get; }

        public string SettingsID { get; }
    }

    /// <summary>A user object (a waypoint) was added, deleted or changed.</summary>
    public class LocalUserObjectEventArgs : EventArgs
    {
        public LocalUserObjectEventArgs(Guid id, LocalUserObjectEventTypeEnum type, string settingsID)
        {
            Id = id;
            Type = type;
            SettingsID = settingsID;
        }

        public Guid Id { get; }

        public LocalUserObjectEventTypeEnum Type { get; }

        public string SettingsID { get; }
    }

    /// <summary>The navigation setting 'centre circle to update' (percent of the range) changed.</summary>
    public class NavigationCenterCircleToUpdateChangedEventArgs : EventArgs
    {
        public NavigationCenterCircleToUpdateChangedEventArgs(int percent)
        {
            Percent = percent;
        }

        public int Percent { get; }
    }

    /// <summary>The navigation setting 'look ahead distance' (percent of the range) changed.</summary>
    public class NavigationLookAheadDistanceChangedEventArgs : EventArgs
    {
        public NavigationLookAheadDistanceChangedEventArgs(int percent)
        {
            Percent = percent;
        }

        public int Percent { get; }
    }

    /// <summary>The display unit of a measurement type (for example DistanceLarge, Bearing) changed.</summary>
    public class LocalUnitFormatChangedEventArgs : EventArgs
    {
        public LocalUnitFormatChangedEventArgs(string measurementType)
        {
            MeasurementType = measurementType;
        }

        public string MeasurementType { get; }
    }
}
