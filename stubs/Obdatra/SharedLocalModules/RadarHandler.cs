// Stand-in for the suite's radar server client (Torrimex.Obdatra.SharedLocalModules), written from the Radar application's calls.

using System;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.EventMediator;
using Torrimex.Obdatra.EventMediatorPublishableEvents;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// Stands in for the radar server: keeps the radar's state and, as the server's answer would,
    /// publishes the matching Local...EventArgs when a command changes it. Gain, sea, rain and guard
    /// zone sensitivity are kept as bytes (0..255) and published in percent.
    /// </summary>
    public class RadarHandler
    {
        private const double MetersPerNM = 1852.0;

        /// <summary>The range scale's steps (radius of the picture) in nautical miles.</summary>
        private static readonly double[] RangeStepsInNM = { 0.125, 0.25, 0.5, 0.75, 1.5, 3, 6, 12, 24, 48 };

        /// <summary>How far the scanner sees, in nautical miles.</summary>
        private const double InstrumentedRangeInNM = 24;

        private const int DefaultRangeStep = 5;
        private const short FullCircle = 3600;
        private const short DefaultGZ1Width = 600;
        private const short DefaultGZ2Width = 450;

        private readonly RadarTargetHandler _tracker;
        private readonly RadarSpokeHandler _spokes;
        private readonly GuardZoneState[] _zones = new GuardZoneState[2];
        private RadarStatusEnum _status = RadarStatusEnum.StandBy;
        private int _rangeStep;
        private byte _gainMode;
        private byte _gainValue;
        private byte _seaMode;
        private byte _seaValue;
        private byte _rainValue;
        private byte _targetExpansion;
        private byte _ir;
        private byte _gzSensitivity;
        private ushort _bearingOffset;
        private ushort _bearingOffsetPreset;
        private int _rangeOffset;
        private int _rangeOffsetPreset;
        private bool _marpaSupported;

        public RadarHandler(RadarTargetHandler tracker, RadarSpokeHandler spokes)
        {
            _tracker = tracker;
            _spokes = spokes;
            IsInSimulateMode = AppSettingsHelper.Read("RadarSimulateMode", false);
            SetFactoryDefaults();
        }

        #region Status

        /// <summary>The radar's power state; setting it is the command to switch the radar. A radar that stops transmitting loses its tracked targets.</summary>
        public RadarStatusEnum Status
        {
            get { return _status; }
            set
            {
                if (_status == value)
                {
                    return;
                }
                if (_status == RadarStatusEnum.Transmit)
                {
                    _tracker.DeleteAllTargets();
                }
                _status = value;
                Publish(new LocalStatusEventArgs(value));
            }
        }

        /// <summary>True while the radar transmits.</summary>
        public bool Active
        {
            get { return _status == RadarStatusEnum.Transmit; }
        }

        public bool IsInSimulateMode { get; }

        public ScannerTypeEnum ScanerType
        {
            get { return ScannerTypeEnum.Radome_4kW; }
        }

        /// <summary>Antenna rotation time in milliseconds (24 rpm).</summary>
        public int OneSweepTime
        {
            get { return 2500; }
        }

        /// <summary>The number of sweeps a target trail's echo takes to fade.</summary>
        public byte TargetTrailHiThresh
        {
            get { return 15; }
        }

        public double PPIZoomFactor
        {
            get { return 1.0; }
        }

        /// <summary>True when the radar transmits but its spoke stream does not run.</summary>
        public bool NoSpokesData
        {
            get { return Active && !_spokes.ProcessSpokes; }
        }

        /// <summary>Target tracking support; switching it is announced with RadarTTEnabledEventArgs, and switching it off drops the tracked targets.</summary>
        public bool IsMARPASupported
        {
            get { return _marpaSupported; }
            set
            {
                if (!value)
                {
                    _tracker.DeleteAllTargets();
                }
                _marpaSupported = value;
                Publish(new RadarTTEnabledEventArgs(value));
            }
        }

        #endregion

        #region Range

        /// <summary>The range: the radius of the picture in metres.</summary>
        public double Range
        {
            get { return RangeStepsInNM[_rangeStep] * MetersPerNM; }
        }

        /// <summary>True while the range is within the scanner's instrumented range.</summary>
        public bool IsRangeInsideActiveWindow
        {
            get { return RangeStepsInNM[_rangeStep] <= InstrumentedRangeInNM; }
        }

        public void RangeUp()
        {
            SetRangeStep(_rangeStep + 1);
        }

        public void RangeDown()
        {
            SetRangeStep(_rangeStep - 1);
        }

        private void SetRangeStep(int step)
        {
            if (step < 0 || step >= RangeStepsInNM.Length || step == _rangeStep)
            {
                return;
            }
            bool wasInside = IsRangeInsideActiveWindow;
            _rangeStep = step;
            Publish(new LocalRangeEventArgs(Range));
            if (wasInside != IsRangeInsideActiveWindow)
            {
                Publish(new LocalInstrumentedRangeEventArgs(IsRangeInsideActiveWindow));
            }
        }

        #endregion

        #region Gain, sea and rain

        /// <summary>The gain mode, a GainModeEnum value.</summary>
        public byte GainMode
        {
            get { return _gainMode; }
            set { SetGain(value, _gainValue); }
        }

        public byte GainValue
        {
            get { return _gainValue; }
        }

        public bool IsGainRangeRiderSet
        {
            get { return _gainMode == (byte)GainModeEnum.Range_Rider; }
        }

        public void SetGain(byte mode, byte value)
        {
            bool wasRangeRider = IsGainRangeRiderSet;
            _gainMode = mode;
            _gainValue = value;
            Publish(new LocalControlGainEventArgs(mode));
            if (wasRangeRider != IsGainRangeRiderSet)
            {
                Publish(new LocalGainRangeRiderModeChangedEventArgs(IsGainRangeRiderSet));
            }
            Publish(new LocalGainEventArgs(Percent(value)));
        }

        /// <summary>The sea clutter mode, a SeaModeEnum value.</summary>
        public byte STCSeaMode
        {
            get { return _seaMode; }
            set { SetSea(value, _seaValue); }
        }

        public byte STCSeaValue
        {
            get { return _seaValue; }
        }

        public bool IsSeaRangeRiderSet
        {
            get { return _seaMode == (byte)SeaModeEnum.Range_Rider; }
        }

        public void SetSea(byte mode, byte value)
        {
            bool wasRangeRider = IsSeaRangeRiderSet;
            _seaMode = mode;
            _seaValue = value;
            Publish(new LocalControlSTCSeaEventArgs(mode));
            if (wasRangeRider != IsSeaRangeRiderSet)
            {
                Publish(new LocalSeaRangeRiderModeChangedEventArgs(IsSeaRangeRiderSet));
            }
            Publish(new LocalSTCSeaEventArgs(Percent(value)));
        }

        /// <summary>The rain clutter (FTC) value.</summary>
        public byte STCRainValue
        {
            get { return _rainValue; }
            set
            {
                _rainValue = value;
                Publish(new LocalFTCEventArgs(Percent(value)));
            }
        }

        #endregion

        #region Presentation

        /// <summary>Target expansion: 0 off, 1 on.</summary>
        public byte TargetExpansion
        {
            get { return _targetExpansion; }
            set
            {
                _targetExpansion = value;
                Publish(new LocalTargetExpansionEventArgs(value));
            }
        }

        /// <summary>Interference rejection, an IREnum value.</summary>
        public byte IR
        {
            get { return _ir; }
            set
            {
                _ir = value;
                Publish(new LocalInterferenceRejectEventArgs(value));
            }
        }

        #endregion

        #region Guard zones

        public byte GZ1On
        {
            get { return _zones[0].On; }
            set { SetOn(0, value); }
        }

        public byte GZ2On
        {
            get { return _zones[1].On; }
            set { SetOn(1, value); }
        }

        /// <summary>1 when zone 1's azimuth is to north, 0 when it is relative to the heading.</summary>
        public byte GZ1NorthRel
        {
            get { return _zones[0].NorthRelative; }
        }

        public byte GZ2NorthRel
        {
            get { return _zones[1].NorthRelative; }
        }

        /// <summary>Zone 1's inner radius in metres.</summary>
        public int GZ1RangeStart
        {
            get { return _zones[0].RangeStart; }
        }

        /// <summary>Zone 1's outer radius in metres.</summary>
        public int GZ1RangeEnd
        {
            get { return _zones[0].RangeEnd; }
        }

        /// <summary>Zone 1's range: its outer radius in metres.</summary>
        public int GZ1Range
        {
            get { return _zones[0].RangeEnd; }
        }

        public int GZ2RangeStart
        {
            get { return _zones[1].RangeStart; }
        }

        public int GZ2RangeEnd
        {
            get { return _zones[1].RangeEnd; }
        }

        public int GZ2Range
        {
            get { return _zones[1].RangeEnd; }
        }

        /// <summary>Bearing of zone 1's middle in tenths of a degree.</summary>
        public short GZ1Azimuth
        {
            get { return _zones[0].Azimuth; }
            set { SetGuardZone(0, _zones[0].NorthRelative, _zones[0].RangeStart, _zones[0].RangeEnd, value, _zones[0].Width); }
        }

        public short GZ2Azimuth
        {
            get { return _zones[1].Azimuth; }
            set { SetGuardZone(1, _zones[1].NorthRelative, _zones[1].RangeStart, _zones[1].RangeEnd, value, _zones[1].Width); }
        }

        /// <summary>Angular width of zone 1 in tenths of a degree (3600: the full ring).</summary>
        public short GZ1Width
        {
            get { return _zones[0].Width; }
            set { SetGuardZone(0, _zones[0].NorthRelative, _zones[0].RangeStart, _zones[0].RangeEnd, _zones[0].Azimuth, value); }
        }

        public short GZ2Width
        {
            get { return _zones[1].Width; }
            set { SetGuardZone(1, _zones[1].NorthRelative, _zones[1].RangeStart, _zones[1].RangeEnd, _zones[1].Azimuth, value); }
        }

        public bool IsGZ1NothRelative()
        {
            return _zones[0].NorthRelative == (byte)GuardZoneAngleMode.NorthRelative;
        }

        public bool IsGZ2NothRelative()
        {
            return _zones[1].NorthRelative == (byte)GuardZoneAngleMode.NorthRelative;
        }

        public void SetGZ1Range(int rangeStart, int rangeEnd)
        {
            SetGuardZone(0, _zones[0].NorthRelative, rangeStart, rangeEnd, _zones[0].Azimuth, _zones[0].Width);
        }

        public void SetGZ2Range(int rangeStart, int rangeEnd)
        {
            SetGuardZone(1, _zones[1].NorthRelative, rangeStart, rangeEnd, _zones[1].Azimuth, _zones[1].Width);
        }

        /// <summary>Sets a zone's shape: GuardZoneEnum.Full (Zone2) the full ring, Zone1 a sector (its last sector width).</summary>
        public void SetGZType(byte number, GuardZoneEnum type)
        {
            GuardZoneState zone = _zones[number];
            if (type == GuardZoneEnum.Full)
            {
                SetGuardZone(number, zone.NorthRelative, zone.RangeStart, zone.RangeEnd, 0, FullCircle);
            }
            else if (zone.Width >= FullCircle)
            {
                SetGuardZone(number, zone.NorthRelative, zone.RangeStart, zone.RangeEnd, zone.Azimuth, zone.SectorWidth);
            }
        }

        /// <summary>Sets all of a zone's setup: ranges in metres, azimuth and width in tenths of a degree.</summary>
        public void SetGuardZone(byte number, byte northRel, int rangeStart, int rangeEnd, short azimuth, short width)
        {
            GuardZoneState zone = _zones[number];
            zone.NorthRelative = northRel;
            zone.RangeStart = Math.Max(0, Math.Min(rangeStart, rangeEnd));
            zone.RangeEnd = Math.Max(rangeStart, rangeEnd);
            zone.Azimuth = (short)(((azimuth % FullCircle) + FullCircle) % FullCircle);
            zone.Width = (short)Math.Max(1, Math.Min((int)width, FullCircle));
            if (zone.Width < FullCircle)
            {
                zone.SectorWidth = zone.Width;
            }
            PublishZone(number);
        }

        /// <summary>The guard zones' sensitivity.</summary>
        public byte GZSensitivity
        {
            get { return _gzSensitivity; }
            set
            {
                _gzSensitivity = value;
                Publish(new LocalGZSensetivityEventArgs(Percent(value)));
            }
        }

        /// <summary>When zone 1 alarms: 0 on a target entering it, 1 on leaving it.</summary>
        public byte GuardZone1AlarmSetup
        {
            get { return _zones[0].AlarmSetup; }
            set { SetAlarmSetup(0, value); }
        }

        public byte GuardZone2AlarmSetup
        {
            get { return _zones[1].AlarmSetup; }
            set { SetAlarmSetup(1, value); }
        }

        private void SetOn(int number, byte on)
        {
            _zones[number].On = on;
            PublishZone(number);
        }

        private void SetAlarmSetup(int number, byte setup)
        {
            _zones[number].AlarmSetup = setup;
            Publish(new LocalGZAlarmEventArgs(number, setup));
        }

        private void PublishZone(int number)
        {
            GuardZoneState zone = _zones[number];
            Publish(new LocalGZSetupEventArgs((byte)number, zone.On, zone.NorthRelative, zone.RangeStart, zone.RangeEnd, zone.Azimuth, zone.Width));
        }

        #endregion

        #region Installation

        /// <summary>Bearing alignment in tenths of a degree (0..3599).</summary>
        public ushort ZeroBearingOffset
        {
            get { return _bearingOffset; }
        }

        /// <summary>Turns the bearing alignment by step degrees (the menu shows it in whole degrees).</summary>
        public void ZeroBearingChanged(bool up, int step)
        {
            int offset = (_bearingOffset + (up ? 10 * step : -10 * step)) % FullCircle;
            SetBearingOffset((ushort)(offset < 0 ? offset + FullCircle : offset));
        }

        /// <summary>Keeps the current bearing alignment as the one a cancel returns to.</summary>
        public void SetZeroBearingOffsetPresetValue()
        {
            _bearingOffsetPreset = _bearingOffset;
        }

        public void CancelZeroBearingOffset()
        {
            SetBearingOffset(_bearingOffsetPreset);
        }

        /// <summary>Zero range offset (0..255).</summary>
        public int ZeroRangeOffset
        {
            get { return _rangeOffset; }
        }

        public void ZeroRangeOffsetChanged(bool up, int step)
        {
            SetRangeOffset(Math.Max(0, Math.Min(255, _rangeOffset + (up ? step : -step))));
        }

        /// <summary>Keeps the current range offset as the one a cancel returns to.</summary>
        public void SetZeroRangeOffsetPresetValue()
        {
            _rangeOffsetPreset = _rangeOffset;
        }

        public void CancelZeroRangeOffset()
        {
            SetRangeOffset(_rangeOffsetPreset);
        }

        private void SetBearingOffset(ushort offset)
        {
            _bearingOffset = offset;
            Publish(new LocalBearingOffsetChangedEventArgs(offset));
        }

        private void SetRangeOffset(int offset)
        {
            _rangeOffset = offset;
            Publish(new LocalRangeOffsetChangedEventArgs(offset));
        }

        /// <summary>Restores the radar's factory settings and announces each of them.</summary>
        public void ResetToTheFactoryDefaultSetting()
        {
            SetFactoryDefaults();
            Publish(new LocalRangeEventArgs(Range));
            Publish(new LocalInstrumentedRangeEventArgs(IsRangeInsideActiveWindow));
            SetGain(_gainMode, _gainValue);
            SetSea(_seaMode, _seaValue);
            STCRainValue = _rainValue;
            TargetExpansion = _targetExpansion;
            IR = _ir;
            PublishZone(0);
            PublishZone(1);
            GZSensitivity = _gzSensitivity;
            SetAlarmSetup(0, _zones[0].AlarmSetup);
            SetAlarmSetup(1, _zones[1].AlarmSetup);
            SetBearingOffset(_bearingOffset);
            SetRangeOffset(_rangeOffset);
            IsMARPASupported = _marpaSupported;
            Publish(new RadarSetLocalDefaultSettingsEventArgs());
        }

        #endregion

        /// <summary>The starting state; the radar's power state is no setting and stays.</summary>
        private void SetFactoryDefaults()
        {
            _rangeStep = DefaultRangeStep;
            _gainMode = (byte)GainModeEnum.Auto_Harbor;
            _gainValue = 128;
            _seaMode = (byte)SeaModeEnum.Auto_Harbor;
            _seaValue = 64;
            _rainValue = 0;
            _targetExpansion = 0;
            _ir = (byte)IREnum.Low;
            _gzSensitivity = 128;
            _zones[0] = new GuardZoneState(926, 1852, DefaultGZ1Width);
            _zones[1] = new GuardZoneState(2778, 3704, DefaultGZ2Width);
            _bearingOffset = _bearingOffsetPreset = 0;
            _rangeOffset = _rangeOffsetPreset = 0;
            _marpaSupported = true;
        }

        private static byte Percent(byte value)
        {
            return (byte)Conversion.BytesToPercentage(value);
        }

        private static void Publish(object eventArgs)
        {
            EventMediatorFacade.Publish(eventArgs);
        }

        /// <summary>A guard zone's setup as the radar keeps it.</summary>
        private sealed class GuardZoneState
        {
            public GuardZoneState(int rangeStart, int rangeEnd, short width)
            {
                RangeStart = rangeStart;
                RangeEnd = rangeEnd;
                Width = width;
                SectorWidth = width;
            }

            public byte On { get; set; }

            public byte NorthRelative { get; set; }

            public int RangeStart { get; set; }

            public int RangeEnd { get; set; }

            public short Azimuth { get; set; }

            public short Width { get; set; }

            /// <summary>The width the zone takes back when it turns from the full ring into a sector.</summary>
            public short SectorWidth { get; set; }

            public byte AlarmSetup { get; set; }
        }
    }

    /// <summary>The radar's scanner model.</summary>
    public enum ScannerTypeEnum
    {
        Radome_4kW
    }
}
