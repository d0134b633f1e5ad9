// Stand-in for the suite's radar target tracker (Torrimex.Obdatra.SharedLocalModules), written from the Radar application's calls.

using System;
using System.Collections.Generic;
using Torrimex.Obdatra.EventMediator;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// Stands in for the radar server's target tracker. A target acquired at a position is a fixed echo
    /// there; its range, bearing, relative motion, CPA and TCPA follow from own ship's position and
    /// ground vector. Each target is published with UpdateTargetEventArgs and shown as a TargetSymbol
    /// on the target layer of the canvases attached, with its past positions (a TargetHistorySymbol) on
    /// their history layer; a deleted one is published with DeleteTargetEventArgs.
    /// </summary>
    public class RadarTargetHandler
    {
        private const double MetersPerSecondPerKnot = 1852.0 / 3600.0;
        private const int SafeDistanceMin = 185;
        private const int SafeDistanceMax = 18520;
        private const int SafeTimeMin = 60;
        private const int SafeTimeMax = 3600;

        /// <summary>The names the application gives its target layer.</summary>
        private static readonly string[] TargetLayerNames = { "Target", "Targets" };
        private const string HistoryLayerName = "History";

        private readonly VoyageHandler _voyage;
        private readonly Dictionary<string, Target> _targets = new Dictionary<string, Target>();
        private readonly List<Canvas> _canvases = new List<Canvas>();
        private int _lastID;
        private int _dangerZoneInM = 1852;
        private int _dangerZoneInSec = 720;
        private int _vectorLength = 360;

        public RadarTargetHandler(VoyageHandler voyage)
        {
            _voyage = voyage;
            Target = new TargetTable(_targets);
            HistoryLength = _vectorLength;
        }

        /// <summary>The tracked targets by their number as text.</summary>
        public TargetTable Target { get; }

        /// <summary>The safe distance: a target whose CPA is closer (within the safe time) is dangerous. In metres.</summary>
        public int DangerZoneInM
        {
            get { return _dangerZoneInM; }
            set
            {
                _dangerZoneInM = Math.Max(SafeDistanceMin, Math.Min(SafeDistanceMax, value));
                EventMediatorFacade.Publish(new LocalDangerZoneDistanceEventArgs(_dangerZoneInM));
                Reassess();
            }
        }

        /// <summary>The safe time: a target that comes closer than the safe distance within it is dangerous. In seconds.</summary>
        public int DangerZoneInSec
        {
            get { return _dangerZoneInSec; }
            set
            {
                _dangerZoneInSec = Math.Max(SafeTimeMin, Math.Min(SafeTimeMax, value));
                EventMediatorFacade.Publish(new LocalDangerZoneTimeEventArgs(_dangerZoneInSec));
                Reassess();
            }
        }

        public int GetSafeZoneDMin()
        {
            return SafeDistanceMin;
        }

        public int GetSafeZoneDMax()
        {
            return SafeDistanceMax;
        }

        public int GetSafeZoneTMin()
        {
            return SafeTimeMin;
        }

        public int GetSafeZoneTMax()
        {
            return SafeTimeMax;
        }

        /// <summary>The time the target vectors show, in seconds.</summary>
        public int VectorLength
        {
            get { return _vectorLength; }
            set
            {
                _vectorLength = Math.Max(0, value);
                EventMediatorFacade.Publish(new LocalDurationEventArgs(_vectorLength));
                Redraw();
            }
        }

        /// <summary>The time the targets' past positions are kept, in seconds.</summary>
        public int HistoryLength { get; set; }

        /// <summary>Starts tracking the echo at the position, as a target of the type.</summary>
        public void AcquireTarget(GlobePoint position, TargetTypeEnum type = TargetTypeEnum.Normal)
        {
            int id = ++_lastID;
            Target target = Track(id, type, position);
            _targets[Key(id)] = target;
            foreach (Canvas canvas in _canvases)
            {
                Show(canvas, target);
            }
            EventMediatorFacade.Publish(new UpdateTargetEventArgs(target.ToBytes()));
            Redraw();
        }

        public void DeleteTarget(int id)
        {
            if (!_targets.Remove(Key(id)))
            {
                return;
            }
            foreach (Canvas canvas in _canvases)
            {
                Remove(TargetLayer(canvas), Key(id), typeof(TargetSymbol));
                Remove(canvas.GetLayer(HistoryLayerName), Key(id), typeof(TargetHistorySymbol));
            }
            EventMediatorFacade.Publish(new DeleteTargetEventArgs(id));
            Redraw();
        }

        public void DeleteAllTargets()
        {
            foreach (Target target in new List<Target>(_targets.Values))
            {
                DeleteTarget(target.ServerID);
            }
        }

        /// <summary>A copy of the tracked targets by their number as text.</summary>
        public Dictionary<string, Target> GetTargets()
        {
            return new Dictionary<string, Target>(_targets);
        }

        /// <summary>Shows the targets on the canvas's target layer from now on.</summary>
        public void AttachCanvas(Canvas canvas)
        {
            if (canvas == null || _canvases.Contains(canvas))
            {
                return;
            }
            _canvases.Add(canvas);
            foreach (Target target in _targets.Values)
            {
                Show(canvas, target);
            }
        }

        /// <summary>Puts the target's symbol on the canvas's target layer and its past positions on its history layer.</summary>
        private static void Show(Canvas canvas, Target target)
        {
            Layer layer = TargetLayer(canvas);
            if (layer != null)
            {
                var symbol = new TargetSymbol(canvas, target);
                layer.Add(symbol);
                Layer history = canvas.GetLayer(HistoryLayerName);
                if (history != null)
                {
                    history.Add(new TargetHistorySymbol(symbol));
                }
            }
        }

        private static void Remove(Layer layer, string id, Type type)
        {
            IShape symbol = layer != null ? layer.FindFirst(new SearchBySymbolIdentity(id, type)) : null;
            if (symbol != null)
            {
                layer.Remove(symbol);
            }
        }

        public void DetachCanvas(Canvas canvas)
        {
            _canvases.Remove(canvas);
        }

        /// <summary>Works out the target's data for an echo standing still at the position.</summary>
        private Target Track(int id, TargetTypeEnum type, GlobePoint position)
        {
            IGlobeCalc calc = GlobeCalc.Instance(Curve.Rhumb);
            var s = new TargetStruct();
            s.ID = id;
            s.Type = type;
            s.Latitude = position.LatDeg;
            s.Longitude = position.LonDeg;
            s.Range = calc.Length(_voyage.Position, position).InMeters;
            s.Bearing = Normalise(calc.Course(_voyage.Position, position).InDeg);
            s.Course = 0;
            s.Speed = 0;

            // east and north components: the target relative to own ship, and its motion relative to own ship
            double bearing = ToRadians(s.Bearing);
            double rx = s.Range * Math.Sin(bearing);
            double ry = s.Range * Math.Cos(bearing);
            double ownSpeed = _voyage.Ground.Speed.InMetersPerSecond;
            double ownCourse = ToRadians(_voyage.Ground.Course.InDeg);
            double vx = -ownSpeed * Math.Sin(ownCourse);
            double vy = -ownSpeed * Math.Cos(ownCourse);
            double v2 = vx * vx + vy * vy;

            s.RelativeSpeed = Math.Sqrt(v2) / MetersPerSecondPerKnot;
            s.RelativeCourse = v2 > 0 ? Normalise(Math.Atan2(vx, vy) * 180.0 / Math.PI) : 0;
            if (v2 > 0)
            {
                s.TCPA = -(rx * vx + ry * vy) / v2;
                s.CPA = Math.Sqrt(Square(rx + vx * s.TCPA) + Square(ry + vy * s.TCPA));
            }
            else
            {
                // no relative motion: the range stays, and no approach is coming
                s.TCPA = -1;
                s.CPA = s.Range;
            }
            s.Dangerous = s.CPA <= _dangerZoneInM && s.TCPA >= 0 && s.TCPA <= _dangerZoneInSec;
            return new Target(s);
        }

        /// <summary>Works the targets out again (the safe distance or time changed) and publishes them.</summary>
        private void Reassess()
        {
            foreach (Target old in new List<Target>(_targets.Values))
            {
                Target target = Track(old.ServerID, old.TargetStruct.Type, old.Position);
                _targets[Key(target.ServerID)] = target;
                foreach (Canvas canvas in _canvases)
                {
                    Layer layer = TargetLayer(canvas);
                    var symbol = layer != null ? layer.FindFirst(new SearchBySymbolIdentity(Key(target.ServerID), typeof(TargetSymbol))) as TargetSymbol : null;
                    if (symbol != null)
                    {
                        symbol.Target = target;
                    }
                }
                EventMediatorFacade.Publish(new UpdateTargetEventArgs(target.ToBytes()));
            }
            Redraw();
        }

        private void Redraw()
        {
            foreach (Canvas canvas in _canvases)
            {
                canvas.Invalidate();
            }
        }

        private static Layer TargetLayer(Canvas canvas)
        {
            foreach (string name in TargetLayerNames)
            {
                Layer layer = canvas.GetLayer(name);
                if (layer != null)
                {
                    return layer;
                }
            }
            return null;
        }

        private static string Key(int id)
        {
            return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        private static double Normalise(double degrees)
        {
            double d = degrees % 360.0;
            return d < 0 ? d + 360.0 : d;
        }

        private static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }

        private static double Square(double x)
        {
            return x * x;
        }
    }

    /// <summary>The tracked targets by their number as text; a number not tracked gives null.</summary>
    public class TargetTable
    {
        private readonly Dictionary<string, Target> _targets;

        public TargetTable(Dictionary<string, Target> targets)
        {
            _targets = targets;
        }

        public Target this[string id]
        {
            get
            {
                Target target;
                return _targets.TryGetValue(id, out target) ? target : null;
            }
        }
    }
}
