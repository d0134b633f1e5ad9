using System.Reflection;

namespace Torrimex.Obdatra.Applications.Radar
{
    /// <summary>
    /// Enumerates the layers of the radar canvas; a layer is named by its value's name.
    /// </summary>
    [Obfuscation(Feature = "renaming")] 
    public enum RadarLayerEnum
    {
        /// <summary>
        /// Layers are looked up by ToString(), so renaming a member changes the layer name being
        /// searched for.
        /// </summary>
        Default,
        Common,
        Vessel,
        RoutePlanning,
        RouteData,
        RouteDetails,
        GuardZones,
        EBLVRM,
        History,
        Target,
        CursorCapture,
        Debug
    }
}
