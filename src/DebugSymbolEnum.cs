using System.Reflection;

namespace Torrimex.Obdatra.Applications.Radar
{
    /// <summary>
    /// Enumerates the 'Debug Symbol'
    /// </summary>
    [Obfuscation(Feature = "renaming")] 
    public enum DebugSymbolEnum
    {
        /// <summary>
        /// The OffsetBounds
        /// </summary>
        OffsetBounds,
        /// <summary>
        /// The LookAheadBounds
        /// </summary>
        LookAheadBounds,
        /// <summary>
        /// The CenterBounds
        /// </summary>
        CenterBounds
    }
}
