/*
 * Draws the radar status bar across the top of the canvas: a rounded rectangle holding seven
 * pipe-separated columns. The columns show range, rings, orientation, motion, vector reference
 * with duration, radar status, and cursor distance and bearing. The constructor seeds the values
 * from the canvas's radar settings and the shared radar handlers, and later changes arrive through
 * write-only setters. Draw rebuilds the text and outline on each drawn frame, only on a
 * RadarGlobeContext, and Contains reports no hit for any point.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.RadarServer;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Toolkit.LanguageTranslation;
using Geo = Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.Common.UnitConversion;

namespace Torrimex.Obdatra.Applications.Radar
{
	public class StatusInfoSymbol : InfoSymbol
	{
		private VectorRefEnum _VectorRef;
		private Geo.Distance _Range;
		private Geo.Distance _RingInterval;
		private MotionEnum _Motion;
		private OrientationEnum _Orientation;
		private RadarStatusEnum _Status;
		private Geo.Distance _CursorRange;
		private Geo.Angle _CursorBearing;
		private int _Duration;
		private bool _RingsOn;

		private const int _ColumnCount = 7;
		/// <summary>
		/// Builds the column texts with fixed left-aligned widths. If formatting throws, the
		/// exception is published and the unfilled columns stay null, which string.Join renders as
		/// empty.
		/// </summary>
		string[] Info()
		{
			var szOrientation = LT.Get(_Orientation.ToString("G"));

			// When the vector reference is Motion, the column shows the motion mode name instead.
			var szVectorRef = _VectorRef == VectorRefEnum.Motion ? _Motion.ToString("G") : _VectorRef.ToString("G");

			var columns = new string[_ColumnCount];
			try
			{
				columns[0] = string.Format(" {0,-8} ", RangeInfo.GetStrRange(_Range.InMeters));

				columns[1] = _RingsOn == true ? string.Format(" {0,-9} ", RangeInfo.GetStrInterval(_Range.InMeters)) :
					string.Format(" {0} {1} ", LT.Get("Rings"), LT.Get("Off"));

				columns[2] = string.Format(" {0,-5} ", szOrientation);
				columns[3] = string.Format(" {0}M ", LT.Get(_Motion.ToString("G")));
				// Integer division: a duration of 390 shows as 6.
				columns[4] = string.Format(" {0}V{1} ", LT.Get(szVectorRef), _Duration/60);
				columns[5] = string.Format(" {0,-8} ", LT.Get(_Status.ToString("G")));
				columns[6] = string.Format(NauticalFormatProvider.Instance,
					" {0:ns.Distance.+u[#0.##]} {1:ns.Bearing.Var+u[#0.#]} ", _CursorRange.InMeters, _CursorBearing.InDeg);
			}
			catch(Exception x)
			{
				ExceptionManager.Publish(x);
			}
			return columns;
		}
		public MotionEnum Motion
		{
			set { _Motion = value; }
		}
		public OrientationEnum Orientation
		{
			set { _Orientation = value; }
		}
		public int RangeInM
		{
			set
			{
				_Range.InMeters = value;
				// The ring interval is recomputed whenever the range changes so that the two stay
				// consistent.
				_RingInterval = Geo.Distance.Meters(RangeInfo.GetRingsInterval(_Range.InMeters));
			}
		}

		public RadarStatusEnum Status
		{
			set { _Status = value; }
		}
		public int Duration
		{
			set { _Duration = value; }
		}
		public VectorRefEnum VectorRef
		{
			set { _VectorRef = value; }
		}
		public StatusInfoSymbol(Canvas canvas) : base(GlobePoint.Zero, string.Empty, canvas)
		{
			_Canvas = canvas;
			// Without IRadarSettings on the canvas, the constructor stops here, leaving every
			// value at its default and Border unset.
			var irs = _Canvas as IRadarSettings;
			if (irs == null)
				return;
			_CursorRange = Geo.Distance.Meters(0.0);
			_CursorBearing = new Geo.Angle(45.0);

			_Range = Geo.Distance.Meters(SharedModuleManager.RadarHandler.Range);
			_VectorRef = irs.VectorRef;
			_RingInterval = Geo.Distance.Meters(RangeInfo.GetRingsInterval(_Range.InMeters));
			Border = true;
			_Duration = SharedModuleManager.RadarTargetHandler.VectorLength;
			_Status = SharedModuleManager.RadarHandler.Status;
			_Motion = irs.MotionMode;
			_Orientation = irs.Orientation;
		}

		public bool RingsOn
		{
			get { return _RingsOn; }
			set { _RingsOn = value; }
		}
		public Geo.Distance CursorRange
		{
			get { return _CursorRange; }
			set { _CursorRange = value; }
		}
		public Geo.Angle CursorBearing
		{
			get { return _CursorBearing; }
			set { _CursorBearing = value; }
		}

		// Created GraphicsPath to draw Border in Inside Edge.
		private GraphicsPath FindPath(RectangleF rec, int delta)
		{
			// Places the first corner 5 pixels in from the rectangle origin and spans the width
			// and height minus delta; quarter arcs of radius delta centered on each corner extend
			// the outline delta beyond them. For rec (6,6,388,18) and delta 10, the corners are
			// (11,11), (389,11), (389,19) and (11,19), so the outline spans x 1 to 399 and y 1 to
			// 29.
			GraphicsPath Path = new GraphicsPath();
			try
			{
				SizeF size = new SizeF(rec.Width, rec.Height);
				int inX = (int)size.Width - delta;
				int inY = (int)size.Height - delta;
				Point[] points = new Point[4];
				points[0] = new Point(Convert.ToInt32(rec.X), Convert.ToInt32(rec.Y));
				points[0].X = points[0].X + 5;
				points[0].Y = points[0].Y + 5;
				points[1] = new Point(points[0].X + inX, points[0].Y);
				points[2] = new Point(points[0].X + inX, points[0].Y + inY);
				points[3] = new Point(points[0].X, points[0].Y + inY);

				Rectangle rectArc1 = new Rectangle(points[0].X - delta, points[0].Y - delta, 2 * delta, 2 * delta);
				Rectangle rectArc2 = new Rectangle(points[1].X - delta, points[1].Y - delta, 2 * delta, 2 * delta);
				Rectangle rectArc3 = new Rectangle(points[2].X - delta, points[2].Y - delta, 2 * delta, 2 * delta);
				Rectangle rectArc4 = new Rectangle(points[3].X - delta, points[3].Y - delta, 2 * delta, 2 * delta);

				Path.AddArc(rectArc1, 180.0f, 90.0f);
				Path.AddLine(points[0].X + delta, points[0].Y - delta, points[1].X - delta, points[1].Y - delta);//CTM Top Line

				Path.AddArc(rectArc2, 270.0f, 90.0f);
				Path.AddLine(points[1].X + delta, points[1].Y + delta, points[2].X + delta, points[2].Y - delta);//CTM Right Line

				Path.AddArc(rectArc3, 0.0f, 90.0f);
				Path.AddLine(points[2].X - delta, points[2].Y + delta, points[3].X + delta, points[3].Y + delta);//CTM Bottom Line

				Path.AddArc(rectArc4, 90.0f, 90.0f);
				Path.AddLine(points[3].X - delta, points[3].Y - delta, points[0].X - delta, points[0].Y + delta);//CTM Left Line

				Path.CloseAllFigures();
			}
			catch (Exception x)
			{
				// On failure, the partly built path is still returned.
				ExceptionManager.Publish(x);
			}
			return Path;
		}

		public override void Draw(IGlobeContext g)
		{
			try
			{
				if (On == false)
				{
					return;
				}

				IGraphicsSettings state = g.Save();
				g.Pen = g.GetSharedPen(PenColorEnum.RadarInfoPenIndex);
				g.Brush = Selected? g.GetSharedBrush(BrushColorEnum.Periscopic_Corners) : g.GetSharedBrush(BrushColorEnum.RadarInfoBrushIndex);
				var gc = g as RadarGlobeContext;
				if (gc != null)
				{
					PointF pnt = new PointF(6.0f, 6.0f);
					// The bar spans the context width less 6 pixels per side: a 400 pixel wide
					// context gives 388, and widths of 12 or less give 0.
					SizeF sz = new SizeF((gc.Size.Width > 12) ? gc.Size.Width - 12 : 0, 18);
					RectangleF rec = new RectangleF(pnt, sz);
					// The previous path is disposed before a new one replaces it on each draw.
					if (_Path != null)
					{
						_Path.Dispose();
					}
					_Path = FindPath(rec, 10);
					if (Border == true)
					{
						g.Graphics.DrawPath(g.Pen, _Path);
						g.Graphics.FillPath(g.Brush, _Path);
					}
					// The text brush is switched after the fill so that the label is drawn over
					// the background.
					g.Brush = Selected ? g.GetSharedBrush(BrushColorEnum.Info) : g.GetSharedBrush(BrushColorEnum.BlackForeground);
					g.Graphics.DrawString(string.Join(_Delimiter, Info()), g.Font, g.Brush, rec, StringFormat.GenericDefault);
				}
				g.Restore(state);
			}
			catch(Exception x)
			{
				ExceptionManager.Publish(x);
			}
		}

		private const string _Delimiter = "|";

		public override bool Contains(IGlobeContext g, GlobePoint p)
		{
			return false;
		}

		public override void OnRemove()
		{
			base.OnRemove();
		}
	}
}
