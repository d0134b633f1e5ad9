// Stand-in for the suite's exception types (Torrimex.Obdatra.Exceptions), written from the Radar application's calls.
namespace Torrimex.Obdatra.Exceptions
{
    internal static class Namespace { }
}
