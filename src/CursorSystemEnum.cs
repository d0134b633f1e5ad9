using System.Reflection;

namespace Torrimex.Obdatra.Applications.Radar
{
    /// <summary>
    /// Enumerates the 'Cursor systems'
    /// </summary>
    [Obfuscation(Feature = "renaming")] 
    public enum CursorSystemEnum
    {
        /// <summary>
        /// The LatLon
        /// </summary>
        LatLon,
        /// <summary>
        /// The VesselRangeBearing
        /// </summary>
        VesselRangeBearing
    }
}
