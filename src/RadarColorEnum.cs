using System.Reflection;

namespace Torrimex.Obdatra.Applications.Radar
{
    /// <summary>
    /// Enumerates the pens and brushes of the radar canvas.
    /// </summary>
    [Obfuscation(Feature = "renaming")] 
    public enum RadarColorEnum
    {
        /// <summary>
        /// Members take numeric values from their order, so inserting or reordering members changes
        /// every value after it.
        /// </summary>
        Trail1,
        HeadingIndicator1,
        VectorIndicator1,
        MiscellaneousMarker,
        TargetsLowUncertainty,
        Target,
        EBLVRMEcho1,
        EBLVRMEcho2,
        EBLVRMOffset1,
        PositionCrosshair
    }
}
