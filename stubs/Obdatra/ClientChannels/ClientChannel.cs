// Stand-in for the suite's client data channels (Torrimex.Obdatra.ClientChannels), written from the Radar application's calls.

using System;
using Torrimex.Obdatra.Common.UnitConversion;

namespace Torrimex.Obdatra.ClientChannels
{
    /// <summary>A named value of the ship's data (for example the distance to the next waypoint) that observers follow.</summary>
    public interface IClientChannel
    {
        /// <summary>The short title the value is shown with.</summary>
        string DisplayTitle { get; }

        /// <summary>The value as text: in the display unit of ChannelUnitInfo and without it where that is given, else with its sign (for example 045°).</summary>
        string TextValue { get; }

        /// <summary>The display unit of the value, or null.</summary>
        IUnitConversionInformation ChannelUnitInfo { get; }

        /// <summary>The observer is told of the value now and each time it changes.</summary>
        void Attach(IClientChannelObserver observer);

        void Detach(IClientChannelObserver observer);
    }

    /// <summary>What a channel tells of its value.</summary>
    public interface IClientChannelObserver
    {
        void Update(IClientChannel channel);
    }

    /// <summary>An observer that keeps the channel it was told of and raises ChannelChanged.</summary>
    public class ApplicationChannelObserver : IClientChannelObserver
    {
        /// <summary>The channel last heard of, or null.</summary>
        public IClientChannel Channel { get; private set; }

        public event EventHandler ChannelChanged;

        public void Update(IClientChannel channel)
        {
            Channel = channel;
            if (ChannelChanged != null)
            {
                ChannelChanged(this, EventArgs.Empty);
            }
        }
    }
}
