// Stand-in for the suite's shared radar settings interfaces (Torrimex.Obdatra.SharedLocalModules), written from the Radar application's calls.

using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>The radar display's local settings (kept by the canvas, copied from the defaults).</summary>
    public interface IRadarSettings
    {
        void CopyTo(IRadarSettings settings);

        MotionEnum MotionMode { get; set; }

        int RangeLocal { get; set; }

        OrientationEnum Orientation { get; set; }

        PositionEnum PositionMode { get; set; }

        VectorRefEnum VectorRef { get; set; }

        RadarPaletteEnum SpokePalette { get; set; }

        bool ActiveWaypointOn { get; set; }

        bool ActiveRouteOn { get; set; }

        bool ActiveRouteDetailsOn { get; set; }

        bool RingsOn { get; set; }

        bool ShowSafeRing { get; set; }

        TargetTypeEnum TargetType { get; set; }

        bool HeadingOn { get; set; }

        bool NorthIndicatorOn { get; set; }

        EBLReferenceEnum EBLRef { get; set; }

        bool EBLVRM1On { get; set; }

        bool EBLVRM2On { get; set; }

        bool EBLVRM1DetailsOn { get; set; }

        bool EBLVRM2DetailsOn { get; set; }

        bool EnableTargetTrail { get; set; }

        int TargetTrailValue { get; set; }

        bool TargetExpansion { get; set; }

        double EBL1AngleInDeg { get; set; }

        double EBL2AngleInDeg { get; set; }

        double VRM1DistanceInM { get; set; }

        double VRM2DistanceInM { get; set; }

        bool EBLVRM1OffsetEnabled { get; set; }

        bool EBLVRM2OffsetEnabled { get; set; }

        double EBLVRM1OffsetAngleInDeg { get; set; }

        double EBLVRM1OffsetDistanceInM { get; set; }

        double EBLVRM2OffsetAngleInDeg { get; set; }

        double EBLVRM2OffsetDistanceInM { get; set; }

        double PPIOffsetAngleInDeg { get; set; }

        double PPIOffsetDistanceInM { get; set; }
    }

    /// <summary>The target display settings shared by the radar's views.</summary>
    public interface ISharedTargetUISettings
    {
        bool ShowMarpaTargetData { get; set; }

        bool ShowCPA { get; set; }

        bool ShowTargetHistory { get; set; }

        bool ShowMarpaTargets { get; set; }
    }

    /// <summary>Own ship as a display shows it.</summary>
    public interface IVesselInfo
    {
        GlobePoint VesselPosition { get; }

        Angle VesselHeading { get; }
    }

    /// <summary>The range of a radar display (radius of the picture, in metres).</summary>
    public interface IRangeInfo
    {
        double Range { get; }
    }
}
