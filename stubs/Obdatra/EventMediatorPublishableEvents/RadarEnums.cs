// Stand-in for the radar server's published enumerations (Torrimex.Obdatra.EventMediatorPublishableEvents), written from the Radar application's calls.
namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    // Where the callers name one state several ways, the names share one value. Enum.GetName and
    // ToString find the name of a shared value by a binary search over the names in declaration
    // order (Mono); where the name matters (menus and status bar show it), the names are ordered so
    // that the search lands on the one marked "shown".

    /// <summary>The radar's power and transmission state.</summary>
    public enum RadarStatusEnum
    {
        Off = 0,
        StandBy = 1, // shown
        Standby = 1,
        Warming = 2,
        Tx = 3,
        Active = 3,
        Tracking = 3,
        Transmit = 3, // shown
        MainTransmit = 3,
        Acquiring = 3,
        Ready = 3,
        TestMode = 4,
        NoScanner = 5,
        Detecting = 6,
        NoData = 7,
        Unavailable = 8
    }

    /// <summary>The gain control's mode.</summary>
    public enum GainModeEnum
    {
        Manual = 0,
        Auto_Harbor = 1,
        GAIN_MODE_HARBOUR = 1,
        Auto_Offshore = 2,
        GAIN_MODE_AUTOMATIC = 2,
        Range_Rider = 3,
        GAIN_MODE_RANGE_RIDER = 3
    }

    /// <summary>The sea clutter (STC) control's mode.</summary>
    public enum SeaModeEnum
    {
        Manual = 0,
        Auto_Harbor = 1,
        SEA_MODE_HARBOUR = 1,
        Auto_Offshore = 2,
        SEA_MODE_AUTOMATIC = 2,
        Range_Rider = 3,
        SEA_MODE_RANGE_RIDER = 3
    }

    /// <summary>Interference rejection level.</summary>
    public enum IREnum
    {
        Off = 0,
        Low = 1,
        Medium = 2,
        High = 3
    }

    /// <summary>Target expansion (echo stretch).</summary>
    public enum TargetExpansionEnum
    {
        Off = 0,
        On = 1
    }

    /// <summary>The kind of target an acquisition makes.</summary>
    public enum TargetTypeEnum
    {
        Normal = 0,
        StormCentre = 1,
        Automatic = 2
    }

    /// <summary>Reference of the target vectors.</summary>
    /// <remarks>The short names R, T and Mode are the ones shown (status bar "TV3", the options menu).</remarks>
    public enum VectorRefEnum
    {
        Relative = 0,
        R = 0, // shown
        True = 1,
        Absolute = 1,
        T = 1, // shown
        GroundRef = 1,
        Match = 2,
        Mode = 2, // shown
        Motion = 2,
        WaterRef = 3
    }

    /// <summary>Motion mode of the picture: relative (sea-stabilised) or true.</summary>
    public enum MotionEnum
    {
        RelativeMotion = 0,
        Sea = 0,
        Sea_Stabilised = 0,
        Relative = 0, // shown (the name Mono gives for 0 is the fourth declared)
        TrueMotion = 1,
        True = 1, // shown (the second declared of 1)
        Absolute = 1,
        True_Stabilised = 1
    }

    /// <summary>Orientation of the picture.</summary>
    public enum OrientationEnum
    {
        NorthUp = 0,
        HeadUp = 1, // shown
        Heading = 1,
        CourseUp = 2
    }

    /// <summary>Where own ship sits on the picture.</summary>
    public enum PositionEnum
    {
        Center = 0,
        Centre = 0,
        CentreArena = 0,
        LookAhead = 1,
        LookAheadArena = 1,
        Offset = 2,
        Manual = 2,
        OwnShip = 3,
        PositionCrosshair = 4,
        Unknown = 5
    }

    /// <summary>A step of the arrow keys.</summary>
    public enum MoveEnum
    {
        Up = 0,
        MOVE_UP = 0,
        Down = 1,
        MOVE_DOWN = 1,
        Left = 2,
        MOVE_LEFT = 2,
        Right = 3,
        MOVE_RIGHT = 3
    }

    /// <summary>
    /// Reference of the EBL bearings: to north, or relative to own ship's heading. The callers
    /// show an EBL of reference True, Double or EBLReferenceRelative as a relative bearing.
    /// </summary>
    public enum EBLReferenceEnum
    {
        North = 0,
        True_Motion = 0,
        Relative = 1,
        Relative_Motion = 1,
        EBLReferenceRelative = 1,
        Double = 1,
        True = 1
    }

    /// <summary>
    /// A guard zone: Zone1 and Zone2 name the zones (and NoGZ none); as a shape, Zone1 is the
    /// sector and Zone2 the full circle (Full, Circular).
    /// </summary>
    public enum GuardZoneEnum
    {
        Zone1 = 0,
        Zone2 = 1,
        Full = 1,
        Circular = 1,
        NoGZ = 2
    }

    /// <summary>Colour palette of the radar picture.</summary>
    public enum RadarPaletteEnum
    {
        Standard = 0,
        Enhanced = 1,
        Red = 2,
        Amber = 3,
        Green = 4,
        White = 5
    }
}
