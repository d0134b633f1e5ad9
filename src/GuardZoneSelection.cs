using System.Reflection;

namespace Torrimex.Obdatra.Applications.Radar
{
    /// <summary>
    /// Enumerates guard zone selection
    /// </summary>
    [Obfuscation(Feature = "renaming")] 
    public enum GuardZoneSelection : byte
    {
        /// <summary>
        /// The GZ1
        /// </summary>
        GZ1,
        /// <summary>
        /// The GZ2
        /// </summary>
        GZ2,
        /// <summary>
        /// The None
        /// </summary>
        None
    }
}
