// Stand-in for the suite's geographic types (Torrimex.Obdatra.Geo), written from the Radar application's calls.
namespace Torrimex.Obdatra.Geo
{
    /// <summary>Basic constants of the geographic calculations.</summary>
    public static class BasicConstants
    {
        /// <summary>One metre: the least distance a radius or range is given.</summary>
        public const double ONE = 1.0;
    }
}
