/*
 * Draws a user object on the radar only while the canvas settings have both active route display
 * and route details on, and only when the object relates to the current route as checked below.
 */
using System;

using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.Applications.Radar
{
    public class RadarUserObjectShape : UserObjectShape
    {
        public RadarUserObjectShape(Canvas canvas, Guid id)
            : base(canvas, id)
        {
            _Settings = canvas as IRadarSettings;
        }

        public override void Draw(IGlobeContext g)
        {
            // Drawing also needs a canvas that implements IRadarSettings, a current route ID and a
            // route that the route handler can find; otherwise nothing is drawn.
            if (_Settings == null || !_Settings.ActiveRouteOn || !_Settings.ActiveRouteDetailsOn) return;

            bool draw = false;
            Guid currentRoute = SharedModuleManager.VoyageHandler.CurrentRouteID;
            if (currentRoute == Guid.Empty) return;
            Route r = SharedModuleManager.RouteHandler.Route(currentRoute);
            if(r != null)
            {
                if (r.Waypoint(ID) != null)
                {
                    RoutePoint pt = r.Waypoint(ID);
                    RoutePointRank rank = SharedModuleManager.VoyageHandler.Rank(pt.ID);
                    // A waypoint of the current route is drawn only when its rank is previous,
                    // destination or next; an object that is not on the route is drawn only when
                    // the route is temporary.
                    if (rank == RoutePointRank.Previous || rank == RoutePointRank.Destination || rank == RoutePointRank.Next)
                        draw = true;
                }
                else if (r.IsTemporary)
                {
                    draw = true;
                }
            }
            if(draw)
            {
                base.Draw(g);
            }
        }

        Torrimex.Obdatra.SharedLocalModules.IRadarSettings _Settings;
    }
}
