/*
 * Draws a short north marker at the outer edge of the range circle around the vessel. The
 * direction comes from the canvas Azimuth, shifted by the voyage's magnetic variation when the
 * bearing mode is Magnetic. The tick is computed in device pixels and drawn straight onto the
 * Graphics. Contains is always false, Label is empty, and nothing is drawn while On is false.
 */
using Torrimex.Obdatra.UICanvas;
using System.Drawing;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SetupProperties;
using Torrimex.Obdatra.SharedLocalModules;
using System;

namespace Torrimex.Obdatra.Applications.Radar
{
	/// <summary>
	/// Summary description for NorthIndicatorSymbol.
	/// </summary>
	public class NorthIndicatorSymbol: IShape, ISymbolOnOff
	{
		private RadarCanvas _Canvas;
		
		public NorthIndicatorSymbol(RadarCanvas canvas)
		{
			_Canvas = canvas;
			_On = true;
		}

		#region IShape Members

		public void OnRemove()
		{
		}

		public bool Contains(IGlobeContext g, GlobePoint p)
		{
			return false;
		}

		public string Label
		{
			get
			{
				return "";
			}
			set
			{
			}
		}

		public void Move(GlobePoint pos)
		{
		}

		public void Draw(IGlobeContext g)
		{
			if (!_On)
			{
				return;
			}
			IGraphicsSettings old = g.Save();
		
			g.Pen = g.GetSharedPen(25);
			g.Brush = g.GetSharedBrush(25);
			VoyageHandler vh = SharedModuleManager.VoyageHandler;

			double azumith = (_Canvas.Azimuth).InDeg;
			// In magnetic mode the variation is subtracted, and +360 then %360 brings the result
			// back into 0–360. Example: azimuth 10 with variation 15 gives (10 − 15 + 360) % 360 =
			// 355.
			double relativeAzumith = GlobalProperties.Instance.PositionBearingMode == BearingMode.Magnetic ? (azumith - vh.MagneticVariation.InDeg+360) % 360 : azumith;

			// Degrees are converted to radians and negated, so the screen angle turns opposite to
			// the azimuth. Example: 90° becomes −π/2.
			double relativeAzumithRadian = -relativeAzumith / 180 * Math.PI;
			Point center = g.ToDev(_Canvas.VesselPosition);
			int x = center.X;
			int y = center.Y;
			// The range is converted to pixels and truncated to an int. The tick runs from 30
			// pixels inside that radius out to the radius itself.
			int range = (int)(_Canvas.Range * _Canvas.Resolution);
			int startRange = range - 30;

			// This gives a unit vector in device space, where y grows downward. Angle 0 therefore
			// points straight up. Example: at −π/2, sin = −1 and −cos = 0, so the tick points
			// left.
			double xDistanceUnit = Math.Sin(relativeAzumithRadian);
			double yDistanceUnit =  -Math.Cos(relativeAzumithRadian);
			Point start = new Point(x+(int)(startRange*xDistanceUnit),y+(int)(startRange*yDistanceUnit));
			Point end = new Point(x + (int)(range*xDistanceUnit),y+ (int)(range*yDistanceUnit));
			// The end points are already device points, so the line goes straight to Graphics with
			// the context pen.
			g.Graphics.DrawLine(g.Pen, start, end);
		
	
			g.Restore(old);
		}

		#endregion

		#region ISymbolOnOff
		private bool _On;
		public bool On
		{
			get
			{
				return _On;
			}
			set
			{
				_On= value;
			}
		}
		#endregion

		/// <summary>
		/// Reads back the vessel position. Values assigned to it are ignored.
		/// </summary>
		public GlobePoint Hook
		{
			get{return _Canvas.VesselPosition;}
			set{}
		}
	}


}
