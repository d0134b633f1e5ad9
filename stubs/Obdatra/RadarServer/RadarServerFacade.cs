// Stand-in for the suite's radar server facade (Torrimex.Obdatra.RadarServer), written from the Radar application's calls.

using System;
using Torrimex.Obdatra.RadarCommands;

namespace Torrimex.Obdatra.RadarServer
{
    /// <summary>Sends commands to the radar server (here the shared radar modules of this process).</summary>
    public static class RadarServerFacade
    {
        /// <summary>Carries the command out; false, with the reason in exception, when it could not be.</summary>
        public static bool TryExecuteCommand(IRadarCommand command, out Exception exception)
        {
            try
            {
                command.Execute();
                exception = null;
                return true;
            }
            catch (Exception e)
            {
                exception = e;
                return false;
            }
        }
    }
}
