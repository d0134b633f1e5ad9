// Stand-in for the suite's radar guard zone data (Torrimex.Obdatra.SharedLocalModules), written from the Radar application's calls.

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>A guard zone: a ring sector around own ship.</summary>
    public class RadarGuardZone
    {
        public RadarGuardZone(int number, double inner, double outer, double bearing, double width, bool on, int northRelative)
        {
            Number = number;
            Inner = inner;
            Outer = outer;
            Bearing = bearing;
            Width = width;
            On = on;
            NorthRelative = northRelative;
        }

        /// <summary>Zero-based number of the zone.</summary>
        public int Number { get; }

        /// <summary>Inner radius in metres.</summary>
        public double Inner { get; set; }

        /// <summary>Outer radius in metres.</summary>
        public double Outer { get; set; }

        /// <summary>Bearing of the sector's middle in degrees (to north or to the heading, see NorthRelative).</summary>
        public double Bearing { get; set; }

        /// <summary>Angular width of the sector in degrees (360: the full ring).</summary>
        public double Width { get; set; }

        public bool On { get; set; }

        /// <summary>A GuardZoneAngleMode: 1 when the bearing is to north, 0 when it is relative to the heading.</summary>
        public int NorthRelative { get; set; }
    }

    /// <summary>A guard zone's on/off state as the radar gives it.</summary>
    public enum GZStatus : byte
    {
        OFF = 0,
        ON = 1
    }

    /// <summary>What a guard zone's bearing is measured from.</summary>
    public enum GuardZoneAngleMode
    {
        NorthRelative = 1
    }

    /// <summary>The part of a guard zone symbol that the cursor grabbed.</summary>
    public enum GuardZoneSelectionEnum
    {
        Undefined,
        None,
        Radius,
        Circle,
        Mid,
        AngMid,
        LAngle,
        RAngle
    }
}
