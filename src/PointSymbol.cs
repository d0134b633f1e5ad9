/*
 * Marks a fixed globe position with a circle of radius 1 and reports a hit only when a point
 * converts to the same device pixel; moving and relabeling have no effect.
 */
using System;
using System.Drawing;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.Applications.Radar
{
	public class PointSymbol : IShape
	{
		private GlobePoint _Pos;

		public PointSymbol(GlobePoint pos)
		{
			_Pos = pos;
		}

		public void OnRemove()
		{ }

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
			g.DrawCircle(_Pos, 1);
		}
	}

}
