// Stand-in for the suite's radar server commands (Torrimex.Obdatra.RadarCommands), written from the Radar application's calls.

using System;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.RadarCommands
{
    /// <summary>A command to the radar server.</summary>
    public interface IRadarCommand
    {
        /// <summary>Carries the command out; an exception tells why it could not be.</summary>
        void Execute();
    }

    /// <summary>Stops tracking a target.</summary>
    public class RemoveTargetCommand : IRadarCommand
    {
        private readonly int _targetID;

        public RemoveTargetCommand(int targetID)
        {
            _targetID = targetID;
        }

        public void Execute()
        {
            RadarTargetHandler tracker = SharedModuleManager.RadarTargetHandler;
            if (tracker.Target[_targetID.ToString()] == null)
            {
                throw new InvalidOperationException(string.Format("Target {0} is not tracked.", _targetID));
            }
            tracker.DeleteTarget(_targetID);
        }
    }
}
