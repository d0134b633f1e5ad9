/*
 * Draws the vessel's heading line and gives it a translated text label. Draw does nothing while On
 * is false. Otherwise it draws a line from the canvas vessel position along the vessel heading, as
 * long as the canvas range. Selected only changes which shared pen and brush are used. Contains is
 * always false, and Move, OnRemove and the Label setter do nothing.
 */
using System;
using Torrimex.Obdatra.UICanvas;
using System.Drawing;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Obdatra.SetupProperties;
using Torrimex.Obdatra.Geo;
using System.Text;
using Torrimex.Obdatra.SharedLocalModules;


namespace Torrimex.Obdatra.Applications.Radar
{
	/// <summary>
	/// Summary description for HeadingSymbol.
	/// </summary>
	public class HeadingSymbol: IShape, ISymbolSelect, ISymbolOnOff
	{
		public HeadingSymbol(RadarCanvas canvas)
		{
			_Canvas = canvas;
			_On = true;
			_Select = false;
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
				StringBuilder description = new StringBuilder(String.Empty);
				IUnitConversionInformation convertBearing = NauticalFormatProvider.Instance.GetUnitInfo("Bearing");
				// The heading is read in degrees and converted from the invariant unit into the
				// configured bearing unit. It is then formatted by the nautical provider after the
				// translated "Heading" word.
				description.AppendFormat(NauticalFormatProvider.Instance, "{0} {1:ns.Bearing.+u[000.0]}", LT.Get("Heading"), convertBearing.ConvertFromInvariant(_Canvas.VesselHeading.InDeg));
				return description.ToString();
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
			
			GlobeCalc calc = GlobeCalc.Instance(Curve.LOXODROME);

			// Pen and brush are changed on the shared context, so they are saved first and
			// restored after drawing for the shapes drawn next.
			IGraphicsSettings old = g.Save();
			
			Size size =(g as RadarGlobeContext).Size;

			g.Pen = _Select?g.GetSharedPen(8):g.GetSharedPen(24);
			g.Brush = _Select?g.GetSharedBrush(8):g.GetSharedBrush(24);
			
			// The canvas Range is passed as meters, so the line reaches the edge of the displayed
			// range.
			g.DrawLine(_Canvas.VesselPosition, _Canvas.VesselHeading, Distance.Meters(_Canvas.Range));
			g.Restore(old);
		}


		#endregion

		#region ISymbolSelect Members
		private bool _Select;
		public bool Selected
		{
			get
			{
				return _Select;
			}
			set
			{
				_Select=value;
			}
		}
		#endregion

		#region ISymbolOnOff Members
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
		private RadarCanvas _Canvas;
	}
}
