// Stand-in for the suite's canvas layer (Torrimex.Obdatra.UICanvas), written from the Radar application's calls.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.UICanvas
{
    /// <summary>
    /// A drawing context on GDI+: a view of the globe (centre, azimuth at the top, metres per pixel, size in pixels),
    /// the current pen, brush, font and arrow, and the drawing calls in globe positions. The projection is the subclass's.
    /// </summary>
    public abstract class GdiContext : IGlobeContext
    {
        /// <summary>The canvas the context draws for.</summary>
        protected Canvas _Canvas;

        private double _metersPerPixel = 1.0;

        protected GdiContext(Graphics graphics)
        {
            Graphics = graphics;
            Font = new Font("Arial", 9.0f);
        }

        public Graphics Graphics { get; set; }

        public Pen Pen { get; set; }

        public Brush Brush { get; set; }

        public Font Font { get; set; }

        public ArrowParam Arrow { get; set; }

        /// <summary>The size of the view in pixels; its middle shows the centre.</summary>
        public Size Size { get; set; }

        /// <summary>The globe position at the middle of the view.</summary>
        public GlobePoint Center { get; set; }

        /// <summary>The true bearing that points to the top of the view.</summary>
        public Angle Azimuth { get; set; }

        public double MetersPerPixel
        {
            get { return _metersPerPixel; }
            set
            {
                if (!(value > 0))
                {
                    throw new ArgumentOutOfRangeException("value", "metres per pixel must be positive");
                }
                _metersPerPixel = value;
            }
        }

        public abstract Point ToDev(GlobePoint pos);

        public abstract GlobePoint ToGlobe(Point pos);

        public IGraphicsSettings Save()
        {
            return new GraphicsSettings(Pen, Brush, Font, Arrow);
        }

        public void Restore(IGraphicsSettings settings)
        {
            var saved = settings as GraphicsSettings;
            if (saved == null)
            {
                throw new ArgumentException("not saved by a canvas context", "settings");
            }
            Pen = saved.Pen;
            Brush = saved.Brush;
            Font = saved.Font;
            Arrow = saved.Arrow;
        }

        public Pen GetSharedPen(int location)
        {
            return CanvasPalette.GetPen(location);
        }

        public Pen GetSharedPen(PenColorEnum color)
        {
            return GetSharedPen((int)color);
        }

        public Pen GetSharedPen(SharedGraphicalAttributes attribute)
        {
            return GetSharedPen((int)attribute);
        }

        public Brush GetSharedBrush(int location)
        {
            return CanvasPalette.GetBrush(location);
        }

        public Brush GetSharedBrush(BrushColorEnum color)
        {
            return GetSharedBrush((int)color);
        }

        public Brush GetSharedBrush(SharedGraphicalAttributes attribute)
        {
            return GetSharedBrush((int)attribute);
        }

        public void DrawCircle(GlobePoint center, int radius)
        {
            DrawCircle(ToDev(center), radius);
        }

        public void DrawCircle(Point center, int radius)
        {
            if (radius < 0)
            {
                return;
            }
            var box = new Rectangle(center.X - radius, center.Y - radius, 2 * radius, 2 * radius);
            if (Brush != null)
            {
                Graphics.FillEllipse(Brush, box);
            }
            if (Pen != null)
            {
                Graphics.DrawEllipse(Pen, box);
            }
        }

        public void DrawCross(GlobePoint center, int size, bool diagonal)
        {
            if (Pen == null)
            {
                return;
            }
            Point c = ToDev(center);
            if (diagonal)
            {
                Graphics.DrawLine(Pen, c.X - size, c.Y - size, c.X + size, c.Y + size);
                Graphics.DrawLine(Pen, c.X - size, c.Y + size, c.X + size, c.Y - size);
            }
            else
            {
                Graphics.DrawLine(Pen, c.X - size, c.Y, c.X + size, c.Y);
                Graphics.DrawLine(Pen, c.X, c.Y - size, c.X, c.Y + size);
            }
        }

        public void DrawLine(GlobePoint from, GlobePoint to, int gap)
        {
            if (Pen == null)
            {
                return;
            }
            PointF start = ToDev(from);
            PointF end = ToDev(to);
            float dx = end.X - start.X;
            float dy = end.Y - start.Y;
            float length = (float)Math.Sqrt(dx * dx + dy * dy);
            if (gap > 0)
            {
                if (length <= gap)
                {
                    return;
                }
                start = new PointF(start.X + dx * gap / length, start.Y + dy * gap / length);
            }
            Graphics.DrawLine(Pen, start, end);
            if (Arrow != null && length > 0)
            {
                DrawArrowHead(start, end);
            }
        }

        public void DrawLine(GlobePoint from, Angle bearing, Distance length)
        {
            GlobePoint to = GlobeCalc.Instance(Curve.Rhumb).Travel(from, bearing, length);
            DrawLine(from, to, 0);
        }

        public void DrawText(GlobePoint pos, string text, int horizontal, int vertical)
        {
            Brush brush = Brush;
            Brush own = null;
            if (brush == null)
            {
                if (Pen == null)
                {
                    return;
                }
                brush = own = new SolidBrush(Pen.Color);
            }
            try
            {
                Point p = ToDev(pos);
                SizeF size = Graphics.MeasureString(text, Font);
                float x = horizontal < 0 ? p.X - size.Width - 2 : horizontal > 0 ? p.X + 2 : p.X - size.Width / 2;
                float y = vertical < 0 ? p.Y - size.Height : vertical > 0 ? p.Y : p.Y - size.Height / 2;
                Graphics.DrawString(text, Font, brush, x, y);
            }
            finally
            {
                if (own != null)
                {
                    own.Dispose();
                }
            }
        }

        public bool InCircle(GlobePoint center, int radius, Point pos)
        {
            Point c = ToDev(center);
            double dx = pos.X - c.X;
            double dy = pos.Y - c.Y;
            return dx * dx + dy * dy <= (double)radius * radius;
        }

        /// <summary>The arrow head on a line, in the pen's colour, at the arrow's place along the line.</summary>
        private void DrawArrowHead(PointF start, PointF end)
        {
            float dx = end.X - start.X;
            float dy = end.Y - start.Y;
            float length = (float)Math.Sqrt(dx * dx + dy * dy);
            float ux = dx / length;
            float uy = dy / length;
            float unit = Math.Max(Pen.Width, 2.0f);
            var tip = new PointF(end.X - dx * Arrow.Position, end.Y - dy * Arrow.Position);
            // a negative length points the head to the end of the line: its base lies behind the tip
            float back = Arrow.Length * unit;
            var baseMiddle = new PointF(tip.X + ux * back, tip.Y + uy * back);
            float half = Arrow.Width * unit;
            PointF[] head =
            {
                tip,
                new PointF(baseMiddle.X - uy * half, baseMiddle.Y + ux * half),
                new PointF(baseMiddle.X + uy * half, baseMiddle.Y - ux * half),
            };
            using (var brush = new SolidBrush(Pen.Color))
            {
                Graphics.FillPolygon(brush, head);
            }
        }

        private sealed class GraphicsSettings : IGraphicsSettings
        {
            public GraphicsSettings(Pen pen, Brush brush, Font font, ArrowParam arrow)
            {
                Pen = pen;
                Brush = brush;
                Font = font;
                Arrow = arrow;
            }

            public Pen Pen { get; private set; }

            public Brush Brush { get; private set; }

            public Font Font { get; private set; }

            public ArrowParam Arrow { get; private set; }
        }
    }

    /// <summary>
    /// A context for a small area round its centre: a Mercator projection scaled to be true at the centre's latitude
    /// (so rhumb lines are straight and bearings true), turned so that the azimuth points up.
    /// </summary>
    public class GdiSmallAreaContext : GdiContext
    {
        private const double EarthRadius = 6371008.8;
        private const double DegToRad = Math.PI / 180.0;
        private const int FarAway = 100000;

        public GdiSmallAreaContext(Graphics graphics)
            : base(graphics)
        {
        }

        public override Point ToDev(GlobePoint pos)
        {
            double lat0 = Center.LatDeg * DegToRad;
            double scale = Math.Cos(lat0);
            double dLon = Wrap180(pos.LonDeg - Center.LonDeg) * DegToRad;
            double east = EarthRadius * dLon * scale;
            double north = EarthRadius * (Stretch(pos.LatDeg * DegToRad) - Stretch(lat0)) * scale;

            double az = Azimuth.InDeg * DegToRad;
            double right = east * Math.Cos(az) - north * Math.Sin(az);
            double up = east * Math.Sin(az) + north * Math.Cos(az);

            double x = Size.Width / 2.0 + right / MetersPerPixel;
            double y = Size.Height / 2.0 - up / MetersPerPixel;
            return new Point(Clamp(x), Clamp(y));
        }

        public override GlobePoint ToGlobe(Point pos)
        {
            double right = (pos.X - Size.Width / 2.0) * MetersPerPixel;
            double up = (Size.Height / 2.0 - pos.Y) * MetersPerPixel;

            double az = Azimuth.InDeg * DegToRad;
            double east = right * Math.Cos(az) + up * Math.Sin(az);
            double north = -right * Math.Sin(az) + up * Math.Cos(az);

            double lat0 = Center.LatDeg * DegToRad;
            double scale = Math.Cos(lat0);
            double lat = 2.0 * Math.Atan(Math.Exp(Stretch(lat0) + north / (EarthRadius * scale))) - Math.PI / 2.0;
            double lon = Center.LonDeg + east / (EarthRadius * scale) / DegToRad;
            return new GlobePoint(new Angle(lat / DegToRad), new Angle(Wrap180(lon)));
        }

        /// <summary>The Mercator-stretched latitude.</summary>
        private static double Stretch(double lat)
        {
            return Math.Log(Math.Tan(Math.PI / 4.0 + lat / 2.0));
        }

        private static double Wrap180(double deg)
        {
            double d = (deg + 180.0) % 360.0;
            if (d < 0)
            {
                d += 360.0;
            }
            return d - 180.0;
        }

        private static int Clamp(double v)
        {
            if (double.IsNaN(v))
            {
                return FarAway;
            }
            return (int)Math.Round(Math.Max(-FarAway, Math.Min(FarAway, v)));
        }
    }
}
