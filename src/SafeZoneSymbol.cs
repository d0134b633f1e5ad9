/*
 * Draws a ring around the vessel position with a radius in metres, and lets the user drag it to a
 * new radius. Resolution converts metres to pixels for both drawing and hit testing. The radius
 * starts from the target handler's DangerZoneInM, and the ring starts on or off according to the
 * canvas's ShowSafeRing.
 */
#region USINGS
using System;
using System.Drawing;

using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.SharedLocalModules;
#endregion

namespace Torrimex.Obdatra.Applications.Radar
{
    public class SafeZoneSymbol : IShape, ISymbolOnOff, IDraggable, ISymbolSelect
    {
        public int Radius
        {
            get
            {
                return _Radius;
            }
            set
            {
                _Radius = value;
            }
        }

        public SafeZoneSymbol(RadarCanvas canvas)
        {
            _Canvas = canvas;
            _Radius = SharedModuleManager.RadarTargetHandler.DangerZoneInM;
            _On = canvas.ShowSafeRing;
            _Select = false;
        }

        #region IShape Members

        public void OnRemove()
        {
            // do nothing
        }

        public bool Contains(IGlobeContext g, GlobePoint p)
        {
            if (!On)
                return false;

            // A hit is a point whose rhumb-line distance from the vessel lies within 10 pixels of
            // the ring. With Resolution 0.05 and a radius of 1000 m, a point 1150 m away gives 150
            // × 0.05 = 7.5, so it counts.
            IGlobeCalc calc = GlobeCalc.Instance(Torrimex.Obdatra.Geo.Curve.Rhumb);
            double lengthM = calc.Length(Hook, p).InMeters;
            return Math.Abs(lengthM - _Radius) * _Canvas.Resolution < 10;
        }

        public string Label
        {
            get
            {
                return "";
            }

            set { ;}
        }

        public void Move(GlobePoint pos)
        {
            // Dragging sets the radius to the distance from the vessel to the pointer, rounded to
            // whole metres with halves going to even.
            IGlobeCalc calculator = GlobeCalc.Instance(Curve.Rhumb);
            Distance R = calculator.Length(Hook, pos);
            _Radius = Convert.ToInt32(R.InMeters);
        }

        public void Draw(IGlobeContext g)
        {
            if (!_On)
                return;

            IGraphicsSettings saved = g.Save();
            // A selected ring uses the drag pen and brush, and an unselected one uses red.
            g.Pen = _Select ? g.GetSharedPen((int)SharedPen.ViewDrag) :
                                    g.GetSharedPen((int)SharedPen.Red);
            g.Brush = _Select ? g.GetSharedBrush((int)SharedBrush.ViewDrag) :
                                    g.GetSharedBrush((int)SharedBrush.Red);

            double actualRadiusInPixel = _Radius * _Canvas.Resolution;

            Point hook = g.ToDev(Hook);
            g.DrawCircle(hook, Convert.ToInt32(actualRadiusInPixel));
            g.Restore(saved);
        }

        public bool On
        {
            get
            {
                return _On;
            }
            set
            {
                _On = value;
            }
        }

        public GlobePoint Hook
        {
            get
            {
                // The ring is always centred on the vessel, and the setter ignores any value;
                // without a canvas the centre is GlobePoint.Zero.
                return _Canvas != null ? _Canvas.VesselPosition : GlobePoint.Zero;
            }

            set { ; }
        }

        #endregion

        #region IDraggable Members
        public bool IsDraggable
        {
            get
            {
                return true;
            }
            set { }
        }
        #endregion

        #region ISymbolSelect Members
        public bool Selected
        {
            get
            {
                return _Select;
            }
            set
            {
                _Select = value;
            }
        }
        #endregion

        RadarCanvas _Canvas;
        int _Radius;
        bool _On;
        bool _Select;
    }
}
