// Stand-in for the target tracker's published events (Torrimex.Obdatra.EventMediatorPublishableEvents), written from the Radar application's calls.

using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    /// <summary>A tracked target was acquired or updated: its data as the tracker sends it (read it with Target).</summary>
    public class UpdateTargetEventArgs : EventArgs
    {
        public UpdateTargetEventArgs(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; }
    }

    /// <summary>A tracked target was deleted.</summary>
    public class DeleteTargetEventArgs : EventArgs
    {
        public DeleteTargetEventArgs(int id)
        {
            Id = id;
        }

        public int Id { get; }
    }

    /// <summary>The safe distance (CPA limit, in metres) changed.</summary>
    public class LocalDangerZoneDistanceEventArgs : EventArgs
    {
        public LocalDangerZoneDistanceEventArgs(int radius)
        {
            Radius = radius;
        }

        public int Radius { get; }
    }

    /// <summary>The safe time (TCPA limit, in seconds) changed.</summary>
    public class LocalDangerZoneTimeEventArgs : EventArgs
    {
        public LocalDangerZoneTimeEventArgs(int time)
        {
            Time = time;
        }

        public int Time { get; }
    }

    /// <summary>The target vector length (in seconds) changed.</summary>
    public class LocalDurationEventArgs : EventArgs
    {
        public LocalDurationEventArgs(int seconds)
        {
            Seconds = seconds;
        }

        public int Seconds { get; }
    }
}
