// Stand-in for the suite's event mediator helpers (Torrimex.Obdatra.EventMediator.Common), written from the Radar application's calls.
namespace Torrimex.Obdatra.EventMediator.Common
{
    internal static class Namespace { }
}
