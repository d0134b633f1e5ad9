// Stand-in for the suite's namespace Torrimex.Obdatra.ClientApi, which the Radar application imports.
namespace Torrimex.Obdatra.ClientApi
{
    internal static class Namespace
    {
    }
}
