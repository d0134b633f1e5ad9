// Stand-in for the radar server's published events (Torrimex.Obdatra.EventMediatorPublishableEvents), written from the Radar application's calls.

using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    /// <summary>The radar's status changed.</summary>
    public class LocalStatusEventArgs : EventArgs
    {
        public LocalStatusEventArgs(RadarStatusEnum status)
        {
            Status = status;
        }

        public RadarStatusEnum Status { get; }
    }

    /// <summary>The range (radius of the picture, in metres) changed.</summary>
    public class LocalRangeEventArgs : EventArgs
    {
        public LocalRangeEventArgs(double range)
        {
            Range = range;
        }

        public double Range { get; }
    }

    /// <summary>The range came inside (true) or went outside (false) the scanner's instrumented range.</summary>
    public class LocalInstrumentedRangeEventArgs : EventArgs
    {
        public LocalInstrumentedRangeEventArgs(bool inside)
        {
            Inside = inside;
        }

        public bool Inside { get; }
    }

    /// <summary>The gain value changed (in percent).</summary>
    public class LocalGainEventArgs : EventArgs
    {
        public LocalGainEventArgs(byte value)
        {
            Value = value;
        }

        public byte Value { get; }
    }

    /// <summary>The gain mode changed (a GainModeEnum value).</summary>
    public class LocalControlGainEventArgs : EventArgs
    {
        public LocalControlGainEventArgs(int mode)
        {
            Mode = mode;
        }

        public int Mode { get; }
    }

    /// <summary>The gain went into (true) or out of (false) range rider mode.</summary>
    public class LocalGainRangeRiderModeChangedEventArgs : EventArgs
    {
        public LocalGainRangeRiderModeChangedEventArgs(bool isSet)
        {
            IsSet = isSet;
        }

        public bool IsSet { get; }
    }

    /// <summary>The sea clutter value changed (in percent).</summary>
    public class LocalSTCSeaEventArgs : EventArgs
    {
        public LocalSTCSeaEventArgs(byte value)
        {
            Value = value;
        }

        public byte Value { get; }
    }

    /// <summary>The sea clutter mode changed (a SeaModeEnum value).</summary>
    public class LocalControlSTCSeaEventArgs : EventArgs
    {
        public LocalControlSTCSeaEventArgs(int mode)
        {
            Mode = mode;
        }

        public int Mode { get; }
    }

    /// <summary>The sea clutter went into (true) or out of (false) range rider mode.</summary>
    public class LocalSeaRangeRiderModeChangedEventArgs : EventArgs
    {
        public LocalSeaRangeRiderModeChangedEventArgs(bool isSet)
        {
            IsSet = isSet;
        }

        public bool IsSet { get; }
    }

    /// <summary>The rain clutter (FTC) value changed (in percent).</summary>
    public class LocalFTCEventArgs : EventArgs
    {
        public LocalFTCEventArgs(byte value)
        {
            Value = value;
        }

        public byte Value { get; }
    }

    /// <summary>Target expansion was switched (0 off, 1 on).</summary>
    public class LocalTargetExpansionEventArgs : EventArgs
    {
        public LocalTargetExpansionEventArgs(int value)
        {
            Value = value;
        }

        public int Value { get; }
    }

    /// <summary>The interference rejection level changed (an IREnum value).</summary>
    public class LocalInterferenceRejectEventArgs : EventArgs
    {
        public LocalInterferenceRejectEventArgs(int value)
        {
            Value = value;
        }

        public int Value { get; }
    }

    /// <summary>A guard zone's setup changed: ranges in metres, azimuth and width in tenths of a degree.</summary>
    public class LocalGZSetupEventArgs : EventArgs
    {
        public LocalGZSetupEventArgs(byte id, byte on, int northRelative, int rangeStart, int rangeEnd, short azimuth, short width)
        {
            Id = id;
            On = on;
            NorthRelative = northRelative;
            RangeStart = rangeStart;
            RangeEnd = rangeEnd;
            Azimuth = azimuth;
            Width = width;
        }

        public byte Id { get; }

        public byte On { get; }

        public int NorthRelative { get; }

        public int RangeStart { get; }

        public int RangeEnd { get; }

        public short Azimuth { get; }

        public short Width { get; }
    }

    /// <summary>The guard zone being set up changed (a GuardZoneEnum value).</summary>
    public class LocalGZCurrentEventArgs : EventArgs
    {
        public LocalGZCurrentEventArgs(byte id)
        {
            Id = id;
        }

        public byte Id { get; }
    }

    /// <summary>A guard zone's alarm setup changed (0 on entering the zone, 1 on leaving it).</summary>
    public class LocalGZAlarmEventArgs : EventArgs
    {
        public LocalGZAlarmEventArgs(int id, int type)
        {
            Id = id;
            Type = type;
        }

        public int Id { get; }

        public int Type { get; }
    }

    /// <summary>The guard zones' sensitivity changed (in percent).</summary>
    public class LocalGZSensetivityEventArgs : EventArgs
    {
        public LocalGZSensetivityEventArgs(byte value)
        {
            Value = value;
        }

        public byte Value { get; }
    }

    /// <summary>The bearing alignment changed (tenths of a degree).</summary>
    public class LocalBearingOffsetChangedEventArgs : EventArgs
    {
        public LocalBearingOffsetChangedEventArgs(ushort value)
        {
            Value = value;
        }

        public ushort Value { get; }
    }

    /// <summary>The zero range offset changed.</summary>
    public class LocalRangeOffsetChangedEventArgs : EventArgs
    {
        public LocalRangeOffsetChangedEventArgs(int value)
        {
            Value = value;
        }

        public int Value { get; }
    }

    /// <summary>The radar went into (true) or out of (false) simulate mode.</summary>
    public class LocalSimulateModeChangedEventArgs : EventArgs
    {
        public LocalSimulateModeChangedEventArgs(bool simulate)
        {
            Simulate = simulate;
        }

        public bool Simulate { get; }
    }

    /// <summary>The time left until the radar is warmed up changed.</summary>
    public class LocalWarmRemainInSecChangedEventArgs : EventArgs
    {
        public LocalWarmRemainInSecChangedEventArgs(int seconds)
        {
            Seconds = seconds;
        }

        public int Seconds { get; }
    }

    /// <summary>The target trails' high threshold changed.</summary>
    public class LocalTargetTrailHiThreshEventArgs : EventArgs
    {
        public LocalTargetTrailHiThreshEventArgs(byte value)
        {
            Value = value;
        }

        public byte Value { get; }
    }

    /// <summary>The radar stopped sending spokes.</summary>
    public class LocalNoSpokesDataEventArgs : EventArgs
    {
    }

    /// <summary>The zoom factor of the radar picture changed.</summary>
    public class PPIZoomFactorEventArgs : EventArgs
    {
        public PPIZoomFactorEventArgs(double zoom)
        {
            Zoom = zoom;
        }

        public double Zoom { get; }
    }

    /// <summary>Target tracking support was switched on (true) or off (false).</summary>
    public class RadarTTEnabledEventArgs : EventArgs
    {
        public RadarTTEnabledEventArgs(bool enabled)
        {
            Enabled = enabled;
        }

        public bool Enabled { get; }
    }

    /// <summary>The radar went back to its factory defaults: the clients restore their local defaults.</summary>
    public class RadarSetLocalDefaultSettingsEventArgs : EventArgs
    {
    }

    /// <summary>The answer to a request made to the other clients of a shared module.</summary>
    public class LocalMultipleInstancesResponseEventArgs : EventArgs
    {
        public LocalMultipleInstancesResponseEventArgs(Type type, bool response, bool timeout, string request)
        {
            Type = type;
            Response = response;
            Timeout = timeout;
            Request = request;
        }

        public Type Type { get; }

        public bool Response { get; }

        public bool Timeout { get; }

        public string Request { get; }
    }
}
