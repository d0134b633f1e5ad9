// Stand-in for the suite's application container menus (Torrimex.Obdatra.Applications.Common.MenuController), written from the Radar application's calls.
namespace Torrimex.Obdatra.Applications.Common.MenuController
{
    internal static class Namespace { }
}
