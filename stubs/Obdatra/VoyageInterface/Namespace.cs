// Stand-in for the suite's voyage interface (Torrimex.Obdatra.VoyageInterface), written from the Radar application's calls.
namespace Torrimex.Obdatra.VoyageInterface
{
    internal static class Namespace { }
}
