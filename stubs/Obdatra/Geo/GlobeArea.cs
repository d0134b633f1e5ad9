// Stand-in for the suite's geographic types (Torrimex.Obdatra.Geo), written from the Radar application's calls.
namespace Torrimex.Obdatra.Geo
{
    /// <summary>An area on the globe. The Radar application only passes "no area" (null) where one may be given.</summary>
    public class GlobeArea
    {
    }
}
