// Stand-in for the suite's tracked target symbols (Torrimex.Obdatra.SharedLocalModules), written from the Radar application's calls.

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// A tracked target on the canvas: a circle (crossed for a storm centre) with its number and its vector
    /// (true or relative as the canvas's settings say, as long as the tracker's vector length), red when
    /// dangerous; on demand its CPA (the relative track to the closest point) and its data box.
    /// </summary>
    public class TargetSymbol : IShape, ISymbolSelect
    {
        private const int Radius = 8;
        private static readonly Font LabelFont = new Font(FontFamily.GenericSansSerif, 8f);
        private static readonly Pen TrackedPen = new Pen(Color.LimeGreen, 2f);
        private static readonly Pen SelectedPen = new Pen(Color.Yellow, 2f);
        private static readonly Pen DangerousPen = new Pen(Color.Red, 2f);
        private static readonly Pen CPAPen = new Pen(Color.Orange, 1f) { DashStyle = DashStyle.Dash };

        private readonly Canvas _canvas;
        private readonly TargetDetailsSymbol _details;
        private bool _selected;

        public TargetSymbol(Canvas canvas, Target target)
        {
            _canvas = canvas;
            Target = target;
            _details = new TargetDetailsSymbol(this);
        }

        /// <summary>The target's latest data.</summary>
        public Target Target { get; set; }

        /// <summary>The tracker's number of the target.</summary>
        public int ID
        {
            get { return Target.ServerID; }
        }

        public string Label
        {
            get { return ID.ToString(CultureInfo.InvariantCulture); }
            set { }
        }

        /// <summary>Selecting a target tells the canvas whether its CPA can be shown (its TCPA is not past).</summary>
        public bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                if (value && _canvas != null)
                {
                    _canvas.CPACheck(Target.TargetStruct.TCPA >= 0);
                }
            }
        }

        public bool ShowCPA { get; set; }

        public bool ShowDetails { get; set; }

        public bool Contains(IGlobeContext g, GlobePoint p)
        {
            return g.InCircle(Target.Position, Radius + 2, g.ToDev(p));
        }

        /// <summary>The motion the target's vector and history show: relative or true as the canvas's settings say.</summary>
        public Vector Motion
        {
            get
            {
                TargetStruct s = Target.TargetStruct;
                var settings = _canvas as IRadarSettings;
                bool relative = settings != null && Target.IsRelative(settings.MotionMode, settings.VectorRef);
                return new Vector(Angle.Deg(relative ? s.RelativeCourse : s.Course), Speed.Knots(relative ? s.RelativeSpeed : s.Speed));
            }
        }

        /// <summary>A tracked target stays where its echo is.</summary>
        public void Move(GlobePoint pos)
        {
        }

        public void OnRemove()
        {
        }

        public void Draw(IGlobeContext g)
        {
            TargetStruct s = Target.TargetStruct;
            GlobePoint position = Target.Position;
            IGraphicsSettings saved = g.Save();
            try
            {
                g.Pen = s.Dangerous ? DangerousPen : _selected ? SelectedPen : TrackedPen;
                g.Brush = null;
                g.Font = g.Font ?? SystemFonts.DefaultFont;
                g.DrawCircle(position, Radius);
                if (s.Type == TargetTypeEnum.StormCentre)
                {
                    g.DrawCross(position, Radius, false);
                }

                Vector motion = Motion;
                double seconds = SharedModuleManager.RadarTargetHandler.VectorLength;
                if (motion.Speed.InKnots > 0 && seconds > 0)
                {
                    g.DrawLine(position, motion.Course, Distance.NM(motion.Speed.InKnots * seconds / 3600.0));
                }

                g.Font = LabelFont;
                Point p = g.ToDev(position);
                g.DrawText(g.ToGlobe(new Point(p.X + Radius, p.Y - Radius)), Label, 1, -1);

                if (ShowCPA && s.TCPA >= 0)
                {
                    GlobePoint cpa = GlobeCalc.Instance(Curve.Rhumb).Travel(position, Angle.Deg(s.RelativeCourse),
                        Distance.NM(s.RelativeSpeed * s.TCPA / 3600.0));
                    g.Pen = CPAPen;
                    g.DrawLine(position, cpa, Radius);
                    var vessel = _canvas as IVesselInfo;
                    if (vessel != null)
                    {
                        g.DrawLine(vessel.VesselPosition, cpa, 0);
                    }
                    g.DrawCross(cpa, 4, true);
                }
            }
            finally
            {
                g.Restore(saved);
            }

            if (ShowDetails)
            {
                _details.Draw(g);
            }
        }
    }

    /// <summary>
    /// The past positions of a target, true or relative as its vector: five dots over the tracker's history length
    /// (a target that stays put has them all where it is).
    /// </summary>
    public class TargetHistorySymbol : IShape
    {
        private const int Dots = 5;
        private readonly TargetSymbol _target;

        public TargetHistorySymbol(TargetSymbol target)
        {
            _target = target;
        }

        /// <summary>The tracker's number of the target.</summary>
        public int ID
        {
            get { return _target.ID; }
        }

        public string Label
        {
            get { return _target.Label; }
            set { }
        }

        public bool Contains(IGlobeContext g, GlobePoint p)
        {
            return false;
        }

        public void Move(GlobePoint pos)
        {
        }

        public void OnRemove()
        {
        }

        public void Draw(IGlobeContext g)
        {
            Vector motion = _target.Motion;
            double seconds = SharedModuleManager.RadarTargetHandler.HistoryLength;
            IGlobeCalc calc = GlobeCalc.Instance(Curve.Rhumb);
            Angle back = Angle.Deg(motion.Course.InDeg + 180.0);
            IGraphicsSettings saved = g.Save();
            try
            {
                g.Pen = null;
                g.Brush = Brushes.LimeGreen;
                for (int n = 1; n <= Dots; n++)
                {
                    double travelled = motion.Speed.InKnots * seconds * n / Dots / 3600.0;
                    g.DrawCircle(calc.Travel(_target.Target.Position, back, Distance.NM(travelled)), 2);
                }
            }
            finally
            {
                g.Restore(saved);
            }
        }
    }

    /// <summary>The data box of a target: its number, range, bearing, course, speed, CPA and TCPA.</summary>
    public class TargetDetailsSymbol : IShape
    {
        private static readonly Font BoxFont = new Font(FontFamily.GenericMonospace, 8f);
        private static readonly Size Offset = new Size(14, 10);
        private readonly TargetSymbol _target;
        private RectangleF _box;

        public TargetDetailsSymbol(TargetSymbol target)
        {
            _target = target;
        }

        /// <summary>The lines of the box, with course and speed as the target's vector shows them (true).</summary>
        public string Label
        {
            get
            {
                TargetStruct s = _target.Target.TargetStruct;
                NauticalFormatProvider format = NauticalFormatProvider.Instance;
                return string.Format(format,
                    "TGT  {0}\nRNG  {1:ns.DistanceLarge.+u[0.00]}\nBRG  {2:ns.Bearing.+u[000]}\nCSE  {3:ns.Bearing.+u[000]}\nSPD  {4:0.0} kn\nCPA  {5:ns.DistanceLarge.+u[0.00]}\nTCPA {6}",
                    s.ID, s.Range, s.Bearing, s.Course, s.Speed, s.CPA, Target.TimeText(s.TCPA));
            }
            set { }
        }

        public bool Contains(IGlobeContext g, GlobePoint p)
        {
            return _box.Contains(g.ToDev(p));
        }

        /// <summary>The box stays beside its target.</summary>
        public void Move(GlobePoint pos)
        {
        }

        public void OnRemove()
        {
        }

        public void Draw(IGlobeContext g)
        {
            Point at = g.ToDev(_target.Target.Position) + Offset;
            string text = Label;
            SizeF size = g.Graphics.MeasureString(text, BoxFont);
            _box = new RectangleF(at.X, at.Y, size.Width + 4, size.Height + 4);
            g.Graphics.FillRectangle(g.GetSharedBrush(SharedGraphicalAttributes.Background), _box);
            g.Graphics.DrawRectangle(Pens.LimeGreen, _box.X, _box.Y, _box.Width, _box.Height);
            g.Graphics.DrawString(text, BoxFont, Brushes.White, at.X + 2, at.Y + 2);
        }
    }

    /// <summary>Finds the target symbol at a position.</summary>
    public class TargetShapeSearch : Layer.ISearch
    {
        private readonly IGlobeContext _context;
        private readonly GlobePoint _position;

        public TargetShapeSearch(IGlobeContext context, GlobePoint position)
        {
            _context = context;
            _position = position;
        }

        public bool Match(IShape shape)
        {
            var target = shape as TargetSymbol;
            return target != null && target.Contains(_context, _position);
        }
    }
}
