/*
 * Displays a numeric count as a screen overlay on a canvas. The owner sets Count and On, and each
 * Draw call writes the number in the radar-warnings colour in the bottom-left corner of the
 * visible area. The symbol takes no part in hit testing or moving.
 */
using System.Windows.Forms;
using System.Drawing;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Exceptions;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.Applications.Radar
{
    public class CountRadarClientSymbol : IShape, ISymbolOnOff
    {
        private bool _On;
        private Canvas _Canvas;
        private int _Count;
        public int Count
        {
            get { return _Count; }
            set { _Count = value; }
        }

        public CountRadarClientSymbol(Canvas canvas)
        {
            _Canvas = canvas;
            _On = false;
        }

        public bool Contains(IGlobeContext g, GlobePoint p)
        {
            return false;
        }

        public string Label
        {
            get { return "CountRadarClientSymbol"; }
            set { }
        }

        public void Move(GlobePoint pos)
        {
        }

        public void OnRemove()
        {
        }

        /// <summary>
        /// Does nothing while off. The font is created on each call and disposed before the saved
        /// settings are restored. The text's top is placed one measured text height above the clip
        /// bottom, so the number sits flush with the bottom edge, 5 px from the left.
        /// </summary>
        public void Draw(IGlobeContext g)
        {
            if (!_On)
            {
                return;
            }
            IGraphicsSettings prev = g.Save();
            
            g.Pen = g.GetSharedPen(SharedGraphicalAttributes.RadarWarnings);
            g.Brush = g.GetSharedBrush(SharedGraphicalAttributes.RadarWarnings);
            g.Font = new System.Drawing.Font("Arial", 20, FontStyle.Bold);

            SizeF countSize = g.Graphics.MeasureString(_Count.ToString(), g.Font);
            g.Graphics.DrawString(_Count.ToString(), g.Font, g.Brush, 5, g.Graphics.VisibleClipBounds.Bottom - countSize.Height, StringFormat.GenericDefault);
            g.Font.Dispose();
            g.Restore(prev);
        }

        public bool On
        {
            get { return _On; }
            set { _On = value; }
        }
    }
}
