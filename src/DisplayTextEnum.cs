using System.Reflection;

namespace Torrimex.Obdatra.Applications.Radar
{
    /// <summary>
    /// Enumerates the 'Display text areas'
    /// </summary>
    [Obfuscation(Feature = "renaming")] 
    public enum DisplayTextEnum
    {
        /// <summary>
        /// The Top
        /// </summary>
        Top,
        /// <summary>
        /// The Left
        /// </summary>
        Left,
        /// <summary>
        /// The Right
        /// </summary>
        Reight,
        /// <summary>
        /// The Bottom
        /// </summary>
        Bottom,
    }
}
