/*
 * Draws the own-vessel marker. Each Draw copies the canvas's current vessel position and heading
 * into a MarkerSymbol, which strokes a cross with the radar center pen. The canvas is read as
 * IVesselInfo for position and heading, and as Canvas for azimuth. OnRemove drops both references
 * and the marker.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.Applications.Radar
{
	public class CenterSymbol : IShape, ISymbolOnOff
	{
		private bool _On;
		private MarkerSymbol _Marker;
		private Canvas _Canvas;
		private IVesselInfo _VInfo;
		/// <summary>
		/// The canvas must implement IVesselInfo: otherwise the as-cast yields null and reading
		/// VesselPosition below throws.
		/// </summary>
		public CenterSymbol(Canvas canvas)
		{
			_Canvas = canvas;
			_VInfo = _Canvas as IVesselInfo;
			_On = true;
			_Marker = new MarkerSymbol(_VInfo.VesselPosition);
		}

		public bool Contains(IGlobeContext g, GlobePoint p)
		{
			if (On == false)
			{
				return false;
			}
			return _VInfo.VesselPosition.Equals(p);
		}

		public string Label
		{
			get { return "CenterSymbol"; }
			set	{ }
		}

		public void Move(GlobePoint pos)
		{ }

		public void OnRemove()
		{
			_Canvas = null;
			_VInfo = null;
			_Marker.OnRemove();
			_Marker = null;
		}

		public void Draw(IGlobeContext g)
		{
			if (_On == false)
			{
				return;
			}
			IGraphicsSettings state = g.Save();
			g.Pen = g.GetSharedPen(PenColorEnum.RadarCenterSymbolPenIndex);

			_Marker.Pos = _VInfo.VesselPosition;
			// Heading is taken relative to the display azimuth: a heading of 90 with an azimuth of
			// 30 gives 60 degrees of marker rotation.
			_Marker.RotationAngle = _VInfo.VesselHeading.InDeg - _Canvas.Azimuth.InDeg;
			_Marker.ScaleX = 1.5f;
			_Marker.ScaleY = 1.5f;
			_Marker.Draw(g);
			g.Restore(state);
		}

		public bool On
		{
			get { return false; }
			set	{ }
		}
	}
}
