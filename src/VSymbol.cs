/*
 * Draws the vessel's ground vector as an arrowed line from the vessel position, with a dot at each
 * whole minute along it. It is shown only on an active canvas in absolute vector mode, or in
 * relative vector mode with relative motion. Nothing is drawn unless the voyage handler reports a
 * reliable heading and the speed is above half a knot.
 */
using System.Drawing;

using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.EventMediatorPublishableEvents;

namespace Torrimex.Obdatra.Applications.Radar
{
    public class VSymbol : IShape
    {
        RadarCanvas _Canvas;

        public void Move(GlobePoint pos)
        {
            // do nothing
        }

        public VSymbol(RadarCanvas canvas)
        {
            _Canvas = canvas;
        }

        public void OnRemove()
        {
            // do nothing
        }

        public bool Contains(IGlobeContext g, GlobePoint p)
        {
            // Hit testing accepts any point while the symbol is on; no geometry is checked.
            return On;
        }

        public string Label
        {
            get
            {
                return "";
            }
            set { ;}
        }

        public void Draw(Torrimex.Obdatra.Geo.IGlobeContext g)
        {
            if (!On)
                return;

            VoyageHandler vh = SharedModuleManager.VoyageHandler;
            if (!vh.HasReliableHeading())
                return;

            IGraphicsSettings saved = g.Save();

            g.Pen = g.GetSharedPen((int)SharedPen.Orange);
            g.Brush = g.GetSharedBrush((int)SharedBrush.Orange);

            Vector groundVector = vh.Ground;
            Speed speed = groundVector.Speed;
            Angle course = groundVector.Course;
            GlobePoint origin = _Canvas.VesselPosition;

            // Below 0.5 knots no line is drawn, but the graphics settings are still restored after
            // this block.
            if (speed.InKnots > 0.5)
            {
                // Work out destination end of the vector
                Duration length = Duration.Seconds(SharedModuleManager.RadarTargetHandler.VectorLength);
                // The vector covers the distance sailed in the target handler's vector time. At 10
                // knots, about 5.14 m/s, a 360 s setting gives roughly 1852 m along the course.
                Distance dist = Distance.Meters(length.InSeconds * speed.InMetersPerSecond);
                IGlobeCalc calcRhumb = GlobeCalc.Instance(Curve.Rhumb);
                GlobePoint destination = calcRhumb.Travel(origin, course, dist);
                // The line is drawn once plainly and then again with arrow parameters set; Arrow
                // is reset to null before the settings are restored.
                g.DrawLine(origin, destination, 0);
                g.Arrow = new ArrowParam(-3, 2, 0);
                g.DrawLine(origin, destination, 0);

                // Draw 1 minute intervals
                Point originPt = g.ToDev(origin);
                Point destinationPt = g.ToDev(destination);
                float beginX = (float)originPt.X;
                float beginY = (float)originPt.Y;
                float endX = (float)destinationPt.X;
                float endY = (float)destinationPt.Y;
                float length_min = (float)length.InMinutes;

                // Dividing the screen span by the vector's length in minutes gives one minute's
                // step. A 6-minute vector gets dots at steps 1 to 5, and a 2.5-minute vector has
                // max 2 and so gets a single dot.
                float offsetX = (endX - beginX) / length_min;
                float offsetY = (endY - beginY) / length_min;
                int max = (int)(length_min);
                for (int i = 1; i < max; i++)
                {
                    float x = beginX + i * offsetX;
                    float y = beginY + i * offsetY;
                    g.Graphics.FillEllipse(g.Brush, x - 1.75f, y - 1.75f, 3.5f, 3.5f);
                    g.Graphics.DrawEllipse(g.Pen, x - 1.75f, y - 1.75f, 3.5f, 3.5f);
                }
            }
            g.Arrow = null;
            g.Restore(saved);
        }

        public bool On
        {
            get
            {
                // Only when the canvas is active
                if (_Canvas == null || !_Canvas.Active)
                    return false;

                // Absolute mode
                if (_Canvas.VectorRef == VectorRefEnum.Absolute)
                    return true;

                // Relative mode
                if (_Canvas.VectorRef == VectorRefEnum.Relative)
                {
                    // Only On if Relative Motion Mode
                    if (_Canvas.MotionMode == Torrimex.Obdatra.EventMediatorPublishableEvents.MotionEnum.RelativeMotion)
                        return true;
                }

                return false;
            }

            set { ;}
        }
    }
}
