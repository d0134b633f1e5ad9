/*
 * Draws concentric range rings around the vessel on a radar canvas, highlighted while selected.
 * The ring count and spacing come from RangeInfo for the canvas range.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Exceptions;
using Torrimex.Obdatra.RadarServer;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.Applications.Radar
{
    public class RingsSymbol : IShape, ISymbolSelect, ISymbolOnOff
    {
        private bool _Selected;
        private bool _On;
        private RadarCanvas _Canvas;

        public RingsSymbol(RadarCanvas canvas)
        {
            _Canvas = canvas;
            _On = false;
            _Selected = false;
        }

        /// <summary>
        /// While on, reports every point as inside, so a hit test anywhere on the canvas finds the
        /// rings.
        /// </summary>
        public bool Contains(IGlobeContext g, GlobePoint p)
        {
            if (!On) return false;
            return true;
        }

        public string Label
        {
            get { return ""; }
            set {}
        }

        public void Move(GlobePoint pos)
        {
        }

        public void OnRemove()
        {
        }

        public void Draw(IGlobeContext g)
        {
            if (!On)
            {
                return;
            }

            IGraphicsSettings prev = g.Save();
            
            g.Pen = _Selected ? g.GetSharedPen(SharedGraphicalAttributes.HighlightMeasurement) : g.GetSharedPen(SharedGraphicalAttributes.PassiveMeasurement);
            g.Brush = null;

            System.Drawing.Point center = g.ToDev(_Canvas.VesselPosition);

            // Ring spacing comes back in the same units as the range and is scaled into pixels by
            // the resolution. With spacing 0.5, resolution 200 and four rings, circles are drawn
            // at radii 100, 200, 300 and 400 px. The first ring is one spacing out, not at zero.
            double ring = 0;
            int numRing;
            RangeInfo.GetRingsSettings( _Canvas.Range, out numRing, out ring );
            double ringRes = ring * _Canvas.Resolution;
            for (int i = 1; i < numRing + 1; i++)
            {
                g.DrawCircle(center, Convert.ToInt32(ringRes * i));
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
            get { return _On; }
            set { _On = value; }
        }
    }
}
