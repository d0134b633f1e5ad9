using System.Reflection;

namespace Torrimex.Obdatra.Applications.Radar
{
    /// <summary>
    /// Enumerates VRM EBL selection
    /// </summary>
    [Obfuscation(Feature = "renaming")] 
    public enum VRMEBLSelectionEnum : byte
    {
        /// <summary>
        /// The VRN
        /// </summary>
        VRN,
        /// <summary>
        /// The EBL
        /// </summary>
        EBL,
        /// <summary>
        /// The Intersection
        /// </summary>
        Intersection,
        /// <summary>
        /// The None
        /// </summary>
        None
    }
 }
