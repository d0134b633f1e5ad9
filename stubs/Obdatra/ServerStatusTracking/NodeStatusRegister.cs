// Stand-in for the suite's server status tracking (Torrimex.Obdatra.ServerStatusTracking), written from the Radar application's calls.
namespace Torrimex.Obdatra.ServerStatusTracking
{
    /// <summary>Whether the navigation servers are online. The stand-ins serve in process: they are, unless set otherwise.</summary>
    public sealed class NodeStatusRegister
    {
        private static readonly NodeStatusRegister _instance = new NodeStatusRegister();

        private NodeStatusRegister()
        {
            Online = true;
        }

        public static NodeStatusRegister Instance
        {
            get { return _instance; }
        }

        public bool Online { get; set; }
    }
}
