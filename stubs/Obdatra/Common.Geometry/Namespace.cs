// Stand-in for the suite's geometry (Torrimex.Obdatra.Common.Geometry), written from the Radar application's calls.
namespace Torrimex.Obdatra.Common.Geometry
{
    internal static class Namespace { }
}
