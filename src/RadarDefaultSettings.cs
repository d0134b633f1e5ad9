/*
 * Holds the radar display's starting value for each IRadarSettings property and copies them onto
 * another settings object. Properties without an initialiser start at their type's default, so
 * those switches start off and those numbers start at zero. CopyTo walks the interface's
 * properties by reflection, reading each from this object and writing it to the target, so a
 * property added to the interface is copied with no change to CopyTo.
 */
using System.Reflection;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.Applications.Radar
{
    /// <summary>
    /// The radar display's local settings as they are before the user changes them.
    /// </summary>
    public class RadarDefaultSettings : IRadarSettings
    {
        public MotionEnum MotionMode { get; set; } = MotionEnum.Relative;
        public int RangeLocal { get; set; }
        public OrientationEnum Orientation { get; set; } = OrientationEnum.NorthUp;
        public PositionEnum PositionMode { get; set; } = PositionEnum.Center;
        public VectorRefEnum VectorRef { get; set; } = VectorRefEnum.Relative;
        public RadarPaletteEnum SpokePalette { get; set; } = RadarPaletteEnum.Standard;
        public bool ActiveWaypointOn { get; set; } = true;
        public bool ActiveRouteOn { get; set; } = true;
        public bool ActiveRouteDetailsOn { get; set; }
        public bool RingsOn { get; set; } = true;
        public bool ShowSafeRing { get; set; }
        public TargetTypeEnum TargetType { get; set; } = TargetTypeEnum.Normal;
        public bool HeadingOn { get; set; } = true;
        public bool NorthIndicatorOn { get; set; } = true;
        public EBLReferenceEnum EBLRef { get; set; } = EBLReferenceEnum.North;
        public bool EBLVRM1On { get; set; }
        public bool EBLVRM2On { get; set; }
        public bool EBLVRM1DetailsOn { get; set; }
        public bool EBLVRM2DetailsOn { get; set; }
        public bool EnableTargetTrail { get; set; }
        public int TargetTrailValue { get; set; }
        public bool TargetExpansion { get; set; }
        /// <summary>
        /// The two EBLs start 90° apart, at 45° and 315°, which lie 45° on either side of 0°.
        /// </summary>
        public double EBL1AngleInDeg { get; set; } = 45.0;
        public double EBL2AngleInDeg { get; set; } = 315.0;
        /// <summary>
        /// 1852 m is one nautical mile, so VRM1 starts at 1 NM and VRM2 (3704 m) at 2 NM.
        /// </summary>
        public double VRM1DistanceInM { get; set; } = 1852.0;
        public double VRM2DistanceInM { get; set; } = 3704.0;
        public bool EBLVRM1OffsetEnabled { get; set; }
        public bool EBLVRM2OffsetEnabled { get; set; }
        public double EBLVRM1OffsetAngleInDeg { get; set; }
        public double EBLVRM1OffsetDistanceInM { get; set; }
        public double EBLVRM2OffsetAngleInDeg { get; set; }
        public double EBLVRM2OffsetDistanceInM { get; set; }
        public double PPIOffsetAngleInDeg { get; set; }
        public double PPIOffsetDistanceInM { get; set; }

        /// <summary>
        /// Copies every radar setting to the given settings, in the order the interface declares them.
        /// </summary>
        public void CopyTo(IRadarSettings settings)
        {
            // Only properties declared on IRadarSettings are copied; a derived type's own
            // properties, such as the target switches of RadarSettings, are left out.
            foreach (PropertyInfo property in typeof(IRadarSettings).GetProperties())
            {
                // GetValue reads the value from this object and SetValue writes it into the
                // target; a null target makes SetValue throw.
                property.SetValue(settings, property.GetValue(this, null), null);
            }
        }
    }
}
