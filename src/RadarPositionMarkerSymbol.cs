/*
 * Position marker that can be placed either at a screen point or at a globe position, filling in
 * the other coordinate when it is drawn. SetPosition switches to screen placement by zeroing the
 * globe position, and Draw then converts the point to globe coordinates; a marker built with an
 * empty point and a globe position gets its point from that position.
 */
using System.Drawing;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedUI;

namespace Torrimex.Obdatra.Applications.Radar
{
    public class RadarPositionMarkerSymbol : PositionMarker
    {
        private Point _Center;


        public RadarPositionMarkerSymbol(Point center,
                                         int crossPenIndex,
                                         int fillIndex,
                                         int circlePenIndex, GlobePoint pos) 
            : base(crossPenIndex, fillIndex, circlePenIndex, pos) 
        {
            _Center = center;
        }        

        public void SetPosition(Point pos)
        {
            _Center = pos;
            _Pos = GlobePoint.Zero;
        }

        public Point GetPosition()
        {
            return _Center;
        }

        public override void Draw(IGlobeContext g)
        {
            if (_Pos.IsZero)
            {
                // convert from dev to globe coordinates if we've not been
                // given a geographical position
                if (_Center.IsEmpty)
                {
                    // With neither a globe position nor a screen point set, nothing is drawn and
                    // base.Draw is skipped.
                    return;
                }
                _Pos = g.ToGlobe(_Center);                
            }
            else if (_Center == Point.Empty)
            {
                _Center = g.ToDev(_Pos);
            }

            base.Draw(g);
        }
    }
}
