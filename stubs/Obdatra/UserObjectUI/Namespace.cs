// Stand-in for the suite's user object display (Torrimex.Obdatra.UserObjectUI), written from the Radar application's calls.
namespace Torrimex.Obdatra.UserObjectUI
{
    internal static class Namespace { }
}
