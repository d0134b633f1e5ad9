// Stand-in for the suite's geometry (Torrimex.Obdatra.Geometry), written from the Radar application's calls.
namespace Torrimex.Obdatra.Geometry
{
    internal static class Namespace { }
}
