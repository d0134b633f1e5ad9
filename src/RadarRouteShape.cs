/*
 * Extends the route shape for the radar with three flags: route display, active-waypoint display
 * and a details box. Draw returns unless route or active-waypoint display is on. It then derives
 * ShowCurrentWaypointOnly from the two flags for the point shapes to read. The route is drawn
 * through the base class only when route display is on, and the Details text is drawn in an
 * InfoSymbol near the top-left corner.
 */
using System;
using System.Drawing;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Geo;
using Timer = System.Windows.Forms.Timer;
using WayPoint = Torrimex.Obdatra.SharedLocalModules.WayPoint;

namespace Torrimex.Obdatra.Applications.Radar
{
	public class RadarRouteShape : RouteShape
    {
		private InfoSymbol _Info;
		private bool _DisplayAWpt;
		private bool _DisplayRoute;
		private bool _DisplayDetails;
		private string _Details;

        public override string ToString()
        {
            return _Details;
        }

        public string Details
		{
			get { return _Details; }
			set { _Details = value; }
		}

        public bool DisplayAWpt
        {
            get
            {
                return _DisplayAWpt;
            }

            set
            {
                _DisplayAWpt = value;
            }
        }

        public bool DisplayRoute
        {
            get
            {
                return _DisplayRoute;
            }

            set
            {
                _DisplayRoute = value;
            }
        }

        public bool DisplayDetails
		{
			get
			{
				return _DisplayDetails;
			}

			set
			{
				_DisplayDetails = value;
			}
		}
	
		public RadarRouteShape(Canvas canvas, Guid routeID, int defaultPenIndex) : base(canvas, routeID, defaultPenIndex)
        {
			_Info = new InfoSymbol(GlobePoint.Zero, string.Empty, canvas);
			// Device pixel (5,5) converted to globe coordinates; Draw recomputes it from the
			// drawing context each time so the box stays at that pixel.
			_Info.Pos = canvas.GetContext().ToGlobe(new Point(5, 5));
			_Info.Border = true;
			_Info.FillOn = true;
			_Info.RoundCorner = true;
			_Info.On = true;
        }

		public override void Draw(IGlobeContext g)
        {
            if (!_DisplayRoute && !_DisplayAWpt)
            {
                return;
            }

            ShowPast = false;

			// Only the combination of active waypoint on and route off sets
			// ShowCurrentWaypointOnly; every other combination clears it.
			if(_DisplayAWpt == true)
			{
				if(_DisplayRoute == false)
				{
					ShowCurrentWaypointOnly = true; //only display one waypoint on radar (cursor waypoint)
				}
				else
				{
					ShowCurrentWaypointOnly = false;
				}
			}
			else
			{
				ShowCurrentWaypointOnly = false;
			}

            if (_DisplayRoute == true)
            {
                base.Draw(g);
            }

            if (_DisplayDetails)
            {
                _Info.Label = ToString();
                _Info.Pos = g.ToGlobe(new Point(5, 5));
                _Info.Draw(g);
            }
        }
	}
}
