// Stand-in for the suite's client channel handling (Torrimex.Obdatra.ClientChannelHandling), written from the Radar application's calls.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Torrimex.Obdatra.ClientChannels;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Obdatra.ClientChannelHandling
{
    /// <summary>
    /// The channels of the ship's data. Those of the next waypoint (name, distance, bearing, time to
    /// go) are worked out from own ship and the route it follows, again each time that route changes,
    /// and read each second as the ship's data come in: an observer hears of each reading on the thread it attached on.
    /// </summary>
    public class ClientChannelHandler
    {
        private static readonly ClientChannelHandler _instance = new ClientChannelHandler();

        /// <summary>The readings of the channels for the observers of the current thread, once one attached on it.</summary>
        [ThreadStatic]
        private static System.Windows.Forms.Timer _readings;

        private readonly VoyageChannel[] _channels;

        private ClientChannelHandler()
        {
            VoyageHandler voyage = SharedModuleManager.VoyageHandler;
            NauticalFormatProvider format = NauticalFormatProvider.Instance;
            var channels = new[]
            {
                new VoyageChannel("Nav.Waypoint.Next.Name", LT.Get("WPT"), null,
                    () => NextPoint() != null ? NextPoint().Name : string.Empty),
                new VoyageChannel("Nav.Waypoint.Next.Distance", LT.Get("RNG"), format.GetUnitInfo("DistanceLarge"),
                    () => NextPoint() != null
                        ? format.GetUnitInfo("DistanceLarge").ConvertFromInvariant(DistanceToNext().InMeters).ToString("0.00", CultureInfo.CurrentCulture)
                        : string.Empty),
                new VoyageChannel("Nav.Dest.WP.Bearing", LT.Get("BRG"), null,
                    () => NextPoint() != null
                        ? string.Format(format, "{0:ns.Bearing.+u[000]}", GlobeCalc.Instance(Curve.Rhumb).Course(voyage.Position, NextPoint().Position).InDeg)
                        : string.Empty),
                new VoyageChannel("Nav.Waypoint.Next.TTG", LT.Get("TTG"), null,
                    () => NextPoint() != null ? TimeToGo(DistanceToNext(), voyage.Ground.Speed) : string.Empty),
            };
            _channels = channels;
            ClientChannels = new ClientChannelCollection();
            foreach (VoyageChannel channel in channels)
            {
                ClientChannels.Add(channel.Name, channel);
            }
            voyage.ActiveRouteChanged += delegate
            {
                foreach (VoyageChannel channel in channels)
                {
                    channel.Refresh();
                }
            };
        }

        public static ClientChannelHandler Instance
        {
            get { return _instance; }
        }

        public ClientChannelCollection ClientChannels { get; }

        /// <summary>Starts the readings on the current thread, where they are not running yet.</summary>
        private static void StartReadings()
        {
            if (_readings == null)
            {
                _readings = new System.Windows.Forms.Timer { Interval = 1000 };
                _readings.Tick += delegate
                {
                    foreach (VoyageChannel channel in _instance._channels)
                    {
                        channel.Read();
                    }
                };
                _readings.Start();
            }
        }

        /// <summary>The route point own ship steers to, or null.</summary>
        private static RoutePoint NextPoint()
        {
            VoyageHandler voyage = SharedModuleManager.VoyageHandler;
            Route route = SharedModuleManager.RouteHandler.Route(voyage.CurrentRouteID);
            int index = route != null ? route.IndexOf(voyage.CurrentRoutePointID) : -1;
            return index >= 0 ? route.Point(index) : null;
        }

        private static Distance DistanceToNext()
        {
            return GlobeCalc.Instance(Curve.Rhumb).Length(SharedModuleManager.VoyageHandler.Position, NextPoint().Position);
        }

        /// <summary>The time to sail a distance at a speed, as hours, minutes and seconds; dashes when not under way.</summary>
        private static string TimeToGo(Distance distance, Speed speed)
        {
            if (speed.InMetersPerSecond < 0.01)
            {
                return "--:--:--";
            }
            TimeSpan time = TimeSpan.FromSeconds(Math.Round(distance.InMeters / speed.InMetersPerSecond));
            return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
        }

        /// <summary>A channel whose value is worked out from the voyage.</summary>
        private sealed class VoyageChannel : IClientChannel
        {
            private readonly Func<string> _value;
            private readonly Dictionary<IClientChannelObserver, Thread> _observers = new Dictionary<IClientChannelObserver, Thread>();

            public VoyageChannel(string name, string title, IUnitConversionInformation unit, Func<string> value)
            {
                Name = name;
                DisplayTitle = title;
                ChannelUnitInfo = unit;
                _value = value;
                TextValue = value();
            }

            public string Name { get; }

            public string DisplayTitle { get; }

            public string TextValue { get; private set; }

            public IUnitConversionInformation ChannelUnitInfo { get; }

            public void Attach(IClientChannelObserver observer)
            {
                _observers[observer] = Thread.CurrentThread;
                StartReadings();
                observer.Update(this);
            }

            public void Detach(IClientChannelObserver observer)
            {
                _observers.Remove(observer);
            }

            /// <summary>Works the value out again and tells the observers when it changed.</summary>
            public void Refresh()
            {
                string value = _value();
                if (value == TextValue)
                {
                    return;
                }
                TextValue = value;
                foreach (IClientChannelObserver observer in _observers.Keys.ToArray())
                {
                    observer.Update(this);
                }
            }

            /// <summary>A reading: the value is worked out again and the observers of the current thread hear of it.</summary>
            public void Read()
            {
                TextValue = _value();
                foreach (KeyValuePair<IClientChannelObserver, Thread> observer in _observers.ToArray())
                {
                    if (observer.Value == Thread.CurrentThread)
                    {
                        observer.Key.Update(this);
                    }
                }
            }
        }
    }

    /// <summary>The channels by name; a name without a channel gives null.</summary>
    public class ClientChannelCollection
    {
        private readonly Dictionary<string, IClientChannel> _channels = new Dictionary<string, IClientChannel>();

        public void Add(string name, IClientChannel channel)
        {
            _channels.Add(name, channel);
        }

        public IClientChannel this[string name]
        {
            get
            {
                IClientChannel channel;
                return _channels.TryGetValue(name, out channel) ? channel : null;
            }
        }
    }
}
