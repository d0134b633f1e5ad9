/*
 * Strokes a cross-shaped polygon at a globe position, rotated and scaled, using whatever pen the
 * caller has set on the context. Hit testing matches only the exact device pixel of the position.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UserObjectUI;

namespace Torrimex.Obdatra.Applications.Radar
{
	public class MarkerSymbol : IShape
	{
		private GlobePoint _Pos;
		public double RotationAngle
		{
			get { return _Angle; }
			set { _Angle = value; }
		}

		public GlobePoint Pos
		{
			get { return _Pos; }
			set { _Pos = value; }
		}
		public float ScaleX
		{
			get { return _ScaleX; }
			set { _ScaleX = value; }
		}
		public float ScaleY
		{
			get { return _ScaleY; }
			set { _ScaleY = value; }
		}
		public MarkerSymbol(GlobePoint pos)
		{
			_Pos = pos;
		}

		private double _Angle;
		private float _ScaleX = 1.0F;
		private float _ScaleY = 1.0F;
		/// <summary>
		/// Outline of a plus sign centered on the origin, listed in order around the edge: each arm
		/// reaches 8 units out and is 2 units wide.
		/// </summary>
		private static Point[] _Inside = new Point[12]
				{
					new Point(1, 1),
					new Point(8, 1),
					new Point(8, -1),
					new Point(1, -1),
					new Point(1, -8),
					new Point(-1, -8),
					new Point(-1, -1),
					new Point(-8, -1),
					new Point(-8, 1),
					new Point(-1, 1),
					new Point(-1, 8),
					new Point(1, 8),
		}; 

		public void OnRemove()
		{	 }

		public bool Contains(IGlobeContext g, GlobePoint p)
		{
			Point pt = g.ToDev(_Pos);
			Point spt = g.ToDev(p);
			return spt.X == pt.X && spt.Y == pt.Y;
		}

		public string Label
		{
			get { return ""; }
			set { }
		}

		public void Move(GlobePoint pos)
		{ }

		public void Draw(IGlobeContext g)
		{
			Point pt = g.ToDev(_Pos);
			// Matrix calls prepend by default, so points are scaled first, then rotated by the
			// angle in degrees, then moved to the device position. With scale 1.5, an arm tip at
			// (8,0) ends 12 pixels from the center.
			Matrix mx = new Matrix();
			mx.Translate(pt.X, pt.Y);
			mx.Rotate((float) _Angle);
			mx.Scale(_ScaleX, _ScaleY);
			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(_Inside);
			path.Transform(mx);
			g.Graphics.DrawPath(g.Pen, path);
			path.Dispose();
			mx.Dispose();
		}
	}
}
