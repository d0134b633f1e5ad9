using System.Reflection;

namespace Torrimex.Obdatra.Applications.Radar
{
    /// <summary>
    /// Enumerates the kinds of shape a user can pick on the radar canvas.
    /// </summary>
    [Obfuscation(Feature = "renaming")] 
    public enum RadarShapeEnum
    {
        /// <summary>
        /// No shape that the user can pick
        /// </summary>
        None,
        /// <summary>
        /// Aliases share the value of the member they name, so a switch or ToString cannot tell
        /// them apart. EBL is 2 and is not an alias.
        /// </summary>
        UNKNOWN = None,
        /// <summary>
        /// A VRM/EBL pair: its range ring or its bearing line
        /// </summary>
        VRMEBLs,
        VRM = VRMEBLs,
        EBL,
        /// <summary>
        /// The safe (danger) zone around own ship
        /// </summary>
        SafeZones,
        DangerZone = SafeZones,
        Target,
        TargetDetails
    }
}
