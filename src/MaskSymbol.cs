/*
 * Draws fixed overlay shapes and an azimuth scale on a radar canvas. MaskSymbol is a template:
 * Draw asks a subclass for a centre (GetCenter) and a device-space outline around it (GetPath),
 * then outlines and fills that path. It can also label the path at an edge chosen by
 * TextDirection. The three bounds subclasses size their shapes from the canvas range, which is why
 * the base constructor requires range and vessel information. AzimuthMarkersSymbol separately
 * draws a compass ring of ticks and bearing labels around the vessel, measuring its labels once at
 * construction.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Exceptions;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.Applications.Radar
{
    public abstract class MaskSymbol : IShape, ISymbolOnOff
    {
        #region Members

        protected bool _On;
        protected bool _DisplayText;

        protected GlobePoint _Hook;
        protected Canvas _Canvas;

        protected string _Text;
        protected Color _Color;
        protected Color _BgColor;
        protected DisplayTextEnum _TextDirection;

        public bool DisplayText
        {
            get { return _DisplayText; }
            set { _DisplayText = value; }
        }

        public DisplayTextEnum TextDirection
        {
            get { return _TextDirection; }
            set { _TextDirection = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Throws ArgumentException unless the canvas implements both IVesselInfo and IRangeInfo,
        /// since subclasses later cast it to IRangeInfo. The pos argument is not stored; subclasses
        /// compute their centre on every draw.
        /// </summary>
        public MaskSymbol(Canvas canvas, GlobePoint pos, 
                                        Color color, Color bgColor, 
                                        string text, DisplayTextEnum textDirection)
        {
            if (!(canvas is IVesselInfo))
                throw new ArgumentException("Implementation of the interface IVesselInfo is compulsory to create RingsSymbol", "Canvas");
            if (!(canvas is IRangeInfo))
                throw new ArgumentException("Implementation of the interface IRangeInfo is compulsory to create RingsSymbol", "Canvas");

            _Canvas = canvas;
            _On = false;
            _DisplayText = false;

            _Text = text;
            _Color = color;
            _BgColor = bgColor;
            _TextDirection = textDirection;
        }

        public MaskSymbol() { }

        #endregion

        #region IShape Members

        public bool Contains(IGlobeContext g, GlobePoint p)
        {
            return false;
        }

        public string Label
        {
            // Wraps the text in square brackets, so the text OffsetArea gives [OffsetArea]. The
            // setter stores the raw text.
            get { return "[" + _Text + "]"; }
            set { _Text = value; }
        }

        public void Move(GlobePoint pos) { }

        public void OnRemove() { }

        /// <summary>
        /// Subclasses return a new device-space path around center; Draw disposes the returned path
        /// after use.
        /// </summary>
        protected virtual GraphicsPath GetPath(IGlobeContext g, GlobePoint center) 
        {
            return null;
        }

        protected virtual GlobePoint GetCenter()
        {
            return GlobePoint.Zero;
        }

        /// <summary>
        /// Scans the path's device points for the extreme one in the chosen direction and takes the
        /// other coordinate from the centre. For Top, on a circle centred at (200,150) with radius
        /// 50, the smallest Y is 100; shifting it up 14 gives (200,86). Left and Reight keep the
        /// centre's Y and take the smallest or largest X. Bottom takes the largest Y, unshifted. A
        /// null context or path yields (0,0).
        /// </summary>
        private PointF GetTextPoint(IGlobeContext g, GraphicsPath path, GlobePoint center)
        {
            if (g != null && path != null)
            {
                PointF[] points = path.PathPoints;
                System.Drawing.Point centerDev = g.ToDev(center);
                PointF pointStart = points[0];

                switch (_TextDirection)
                {
                    case DisplayTextEnum.Top:
                        foreach (PointF point in points)
                            if (point.Y < pointStart.Y)
                                pointStart.Y = point.Y;
                        pointStart.Y -= 14; // Display the text with a little shifting up
                        pointStart.X = centerDev.X;
                        break;
                    case DisplayTextEnum.Left:
                        foreach (PointF point in points)
                            if (point.X < pointStart.X)
                                pointStart.X = point.X;
                        pointStart.Y = centerDev.Y;
                        break;
                    case DisplayTextEnum.Reight:
                        foreach (PointF point in points)
                            if (point.X > pointStart.X)
                                pointStart.X = point.X;
                        pointStart.Y = centerDev.Y;
                        break;
                    case DisplayTextEnum.Bottom:
                        foreach (PointF point in points)
                            if (point.Y > pointStart.Y)
                                pointStart.Y = point.Y;
                        pointStart.X = centerDev.X;
                        break;
                }

                return pointStart;
            }
            else return new PointF(0, 0);
        }

        /// <summary>
        /// Does nothing while off. The outline is drawn first and the fill second; in the
        /// subclasses the fill has alpha 50, so the map stays visible beneath it. The label uses a
        /// fresh brush in the outline colour and the context's current font. Each pen, brush and
        /// path created here is disposed before the saved settings are restored.
        /// </summary>
        public void Draw(IGlobeContext g)
        {
            if (!On)
                return;

            IGraphicsSettings prev = g.Save();
            
            g.Pen = new Pen(_Color);
            g.Brush = new SolidBrush(_BgColor);

            GlobePoint center = GetCenter();
            GraphicsPath shape = GetPath(g, center);
            g.Graphics.DrawPath(g.Pen, shape);
            g.Graphics.FillPath(g.Brush, shape);
            g.Brush.Dispose();

            if (_DisplayText)
            {
                g.Brush = null;
                g.Brush = new SolidBrush(_Color);
                PointF textPoint = GetTextPoint(g, shape, center);
                g.Graphics.DrawString(Label, g.Font, g.Brush, textPoint, StringFormat.GenericDefault);
                g.Brush.Dispose();
            }
            g.Pen.Dispose();
            shape.Dispose();

            g.Restore(prev);
        }

        public bool On
        {
            get { return _On; }
            set { _On = value; }
        }

        #endregion
    }

    /// <summary>
    /// Circle centred on the canvas centre, with a radius of three quarters of the range, outlined
    /// in red and labelled at its top.
    /// </summary>
    public class OffsetBoundsSymbol : MaskSymbol
    {
        public OffsetBoundsSymbol(Canvas canvas)
            : base(canvas, canvas.Center, 
                            Color.Red, Color.FromArgb(50, Color.LightPink), 
                            "OffsetArea", DisplayTextEnum.Top)
        {
            _DisplayText = true;
        }

        /// <summary>
        /// Converts the range to pixels through the context's meters-per-pixel, so the context is
        /// expected to be a GdiSmallAreaContext. With a 1000 m range at 2 m per pixel the radius is
        /// 375 px. The bounding square then starts 375 px left of and above the centre and is 750
        /// px wide.
        /// </summary>
        override protected GraphicsPath GetPath(IGlobeContext g, GlobePoint center)
        {
            GraphicsPath shape = new GraphicsPath();

            System.Drawing.Point pToDev = g.ToDev(center);
            int radiusDev = Convert.ToInt32((_Canvas as IRangeInfo).Range * 0.75 / (g as GdiSmallAreaContext).MetersPerPixel);
            
            pToDev.Offset(-radiusDev, -radiusDev);
            shape.AddEllipse(pToDev.X, pToDev.Y, radiusDev * 2, radiusDev * 2);

            return shape;
        }

        override protected GlobePoint GetCenter()
        {
            return _Canvas.Center;
        }
    }

    /// <summary>
    /// Built the same way as the offset circle, but with half the range as its radius and violet
    /// colours.
    /// </summary>
    public class CenterBoundsSymbol : MaskSymbol
    {
        public CenterBoundsSymbol(Canvas canvas)
            : base(canvas, canvas.Center, 
                            Color.Violet, Color.FromArgb(50, Color.Pink), 
                            "CenterArea", DisplayTextEnum.Top)
        {
            _DisplayText = true;
        }

        override protected GraphicsPath GetPath(IGlobeContext g, GlobePoint center)
        {
            GraphicsPath shape = new GraphicsPath();

            System.Drawing.Point pToDev = g.ToDev(center);
            int radiusDev = Convert.ToInt32((_Canvas as IRangeInfo).Range * 0.5 / (g as GdiSmallAreaContext).MetersPerPixel);
            
            pToDev.Offset(-radiusDev, -radiusDev);
            shape.AddEllipse(pToDev.X, pToDev.Y, radiusDev * 2, radiusDev * 2);

            return shape;
        }

        override protected GlobePoint GetCenter()
        {
            return _Canvas.Center;
        }
    }

    /// <summary>
    /// Area bounded by two side arcs, placed half a range from the canvas centre on the side
    /// opposite its azimuth.
    /// </summary>
    public class LookAheadBoundsSymbol : MaskSymbol
    {
        public LookAheadBoundsSymbol(Canvas canvas)
            : base(canvas, canvas.Center, 
                            Color.LightSalmon, Color.FromArgb(50, Color.LightPink), 
                            "LookAheadArea", DisplayTextEnum.Top)
        {
            _DisplayText = true;
        }

        /// <summary>
        /// Both arcs lie on a circle whose radius is twice the half-range pixel value, which is the
        /// full range in pixels. GDI+ measures angles clockwise from the positive x-axis, so the
        /// first arc sweeps 150° to 210° on the left and the second sweeps -30° to 30° on the
        /// right. AddArc joins them with a straight line across the top, and CloseFigure adds the
        /// bottom line, giving flat top and bottom edges with curved sides.
        /// </summary>
        override protected GraphicsPath GetPath(IGlobeContext g, GlobePoint center)
        {
            GraphicsPath shape = new GraphicsPath();

            System.Drawing.Point pToDev = g.ToDev(center);
            int radiusDev = Convert.ToInt32((_Canvas as IRangeInfo).Range * 0.5 / (g as GdiSmallAreaContext).MetersPerPixel);
            int rectSize = 2 * radiusDev;
            
            int angle = -30;
            shape.AddArc(pToDev.X - rectSize, pToDev.Y - rectSize, 2 * rectSize, 2 * rectSize, angle + 180, 60);
            shape.AddArc(pToDev.X - rectSize, pToDev.Y - rectSize, 2 * rectSize, 2 * rectSize, angle, 60);
            shape.CloseFigure();

            return shape;
        }

        /// <summary>
        /// Travels on the ellipsoid from the canvas centre along the azimuth plus 180 degrees for
        /// half the range. An azimuth of 30° with a 2000 m range gives a point 1000 m away at 210°.
        /// </summary>
        override protected GlobePoint GetCenter()
        {
            IGlobeCalc calc = GlobeCalc.Instance(Curve.Ellipsoid);
            Angle ahAngle = _Canvas.Azimuth;
            ahAngle.InDeg += 180;
            GlobePoint ahCenter = calc.Travel(
                                        _Canvas.Center, 
                                        ahAngle, 
                                        Distance.Meters( (_Canvas as IRangeInfo).Range * 0.5 ) );
            
            return ahCenter;
        }
    }

	/// <summary>
	/// Compass ring drawn around the vessel at the current range, turned by the canvas azimuth.
	/// </summary>
	public class AzimuthMarkersSymbol : IShape, ISymbolSelect, ISymbolOnOff
	{
		private bool _Selected;
		private bool _On;
        private RadarCanvas _Canvas;

        private float _SymbolHeight;
        private float[] _SymbolWidth;
        private Font _Font;

        /// <summary>
        /// Caches the context font and the label sizes so Draw does not measure every label each
        /// frame. The eight widths are for 0°, 45°, … 315°, in the same order in which Draw meets
        /// multiples of 45 in its loop.
        /// </summary>
        private void SetSymbolSettings()
        {
            IGlobeContext g = _Canvas.GetContext();
            _Font = g.Font;
            _SymbolHeight = g.Graphics.MeasureString("360°", _Font).Height;
            _SymbolWidth = new float[8];
            int symbolIdx = 0;
            for (int symbol = 0; symbol < 360; symbol += 45)
            {
                _SymbolWidth[symbolIdx++] = g.Graphics.MeasureString(String.Concat(symbol, "°"), _Font).Width;
            }
        }

        public AzimuthMarkersSymbol(RadarCanvas canvas)
        {
            _Canvas = canvas;
            _On = false;
            _Selected = false;

            SetSymbolSettings();
        }

        public bool Contains(IGlobeContext g, GlobePoint p)
        {
            return false;
        }

        public string Label
        {
            get { return ""; }
            set { }
        }

        public void Move(GlobePoint pos)
        {
        }

        public void OnRemove()
        {
        }

        /// <summary>
        /// The radius is range times resolution, in pixels. Every degree gets a 4 px tick at the
        /// rim, every 5 degrees a 10 px tick, and every 45 degrees an 18 px tick. The 45-degree
        /// marks are labelled 40 px inside the rim, except 0, which shows TN or MN 50 px inside.
        /// The width index advances at each multiple of 45, including 0, so later labels keep their
        /// matching widths.
        /// </summary>
        public void Draw(IGlobeContext g)
        {
            if (!_On)
            {
                return;
            }

            System.Drawing.Graphics gr = g.Graphics;
            IGraphicsSettings prev = g.Save();
            
            VoyageHandler voyageHandler = SharedModuleManager.VoyageHandler;

            double azimuth = _Canvas.Azimuth.InDeg;
            string symbol = "TN";
            bool isMag = Torrimex.Obdatra.SetupProperties.GlobalProperties.Instance.PositionBearingMode == Torrimex.Obdatra.Common.BearingMode.Mag;
            if (isMag)
            {
                // In magnetic mode the scale is turned by the magnetic variation and wrapped into
                // 0–360. Azimuth 10 with variation 15 gives (10 - 15 + 360) % 360 = 355.
                azimuth = ((azimuth - voyageHandler.MagneticVariation.InDeg) + 360) % 360;
                symbol = "MN";
            }
            g.Pen = _Selected ? g.GetSharedPen(SharedGraphicalAttributes.HighlightMeasurement) : g.GetSharedPen(SharedGraphicalAttributes.RadarAzimuth);
            g.Brush = _Selected ? g.GetSharedBrush(SharedGraphicalAttributes.HighlightMeasurement) : g.GetSharedBrush(SharedGraphicalAttributes.RadarAzimuth);

            System.Drawing.Point center = g.ToDev(_Canvas.VesselPosition);
            int x0 = center.X;
            int y0 = center.Y;

            int radius = (int)(_Canvas.Range * _Canvas.Resolution);

            int R3 = radius - 10;
            int R2 = radius - 4;
            int R01 = radius - 40;
            int R1 = radius - 50;

            double rotation = azimuth;
            int halfSymbol = (int)(gr.MeasureString(symbol, _Font).Width / 2);
            int symbolIdx = 0;
            for (int theta = 0; theta < 360; theta++)
            {
                // radian transform
                double radian = ((theta - rotation) * Math.PI) / 180.0;
                // X uses the sine and Y the negative cosine, so a bearing equal to the rotation
                // points straight up and bearings increase clockwise. With azimuth 90, the 90°
                // mark sits at the top and the north mark at the left.
                double sinTheta = Math.Sin(radian);
                double cosTheta = -Math.Cos(radian);

                int length = (theta % 45 == 0) ? 8 : 0;
                System.Drawing.Point pt3 = new System.Drawing.Point( x0 + (int)((R3 - length) * sinTheta), y0 + (int)((R3 - length) * cosTheta) );
                System.Drawing.Point pt0 = new System.Drawing.Point( x0 + (int)(radius * sinTheta), y0 + (int)(radius * cosTheta));
                System.Drawing.Point pt2 = new System.Drawing.Point( x0 + (int)(R2 * sinTheta), y0 + (int)(R2 * cosTheta));
                System.Drawing.Point pt01 = new System.Drawing.Point( x0 + (int)(R01 * sinTheta), y0 + (int)(R01 * cosTheta));
                System.Drawing.Point pt1 = new System.Drawing.Point( x0 + (int)(R1 * sinTheta), y0 + (int)(R1 * cosTheta));

                if (theta % 5 == 0)
                {
                    if (theta % 45 == 0)
                    {
                        int halfWidth = Convert.ToInt32( _SymbolWidth[symbolIdx++] ) >> 1;
                        int halfHeight = Convert.ToInt32(_SymbolHeight) >> 1;
                        if(theta == 0)
                        {
                            int halfSymbolHeight = Convert.ToInt32(_SymbolHeight) >> 1;
                            gr.DrawString(symbol, _Font, g.Brush, pt1.X - halfSymbol, pt1.Y - halfSymbolHeight);
                        }
                        else
                        {
                            gr.DrawString(String.Format("{0}{1}", theta, Char.ToString((char)0x00B0)), _Font, g.Brush, pt01.X - halfWidth, pt01.Y - halfHeight + 2);
                        }
                    }
                    gr.DrawLine(g.Pen, pt3, pt0);
                }
                else
                {
                    gr.DrawLine(g.Pen, pt2, pt0);
                }
            }

            g.Restore(prev);
        }

        public bool Selected
        {
            get { return _Selected; }
            set { _Selected = value; }
        }

        public bool On
        {
            get { return _On;  }
            set { _On = value; }
        }
    }
}
