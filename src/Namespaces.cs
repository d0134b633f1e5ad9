// The application's own namespaces that its files import.
namespace Torrimex.Obdatra.Applications.Radar.Properties
{
    internal static class Namespace
    {
    }
}

namespace Torrimex.Obdatra.Applications.Radar.Support
{
    internal static class Namespace
    {
    }
}
