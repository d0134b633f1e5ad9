// Stand-in for the suite's own ship navigation data (Torrimex.Obdatra.SharedLocalModules), written from the Radar application's calls.

using System;
using System.Globalization;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.EventMediator;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// Own ship's navigation data as the host's settings give it (AppSettings "OwnShip..." keys, with
    /// defaults): position, heading, ground vector, their reliability, magnetic variation, and the
    /// route being followed with the point steered to.
    /// </summary>
    public class VoyageHandler
    {
        private const string DefaultRoute = "-37.0400,174.6720; -37.0150,174.7050; -36.9900,174.7350; -36.9700,174.7700";

        private readonly RouteHandler _routes;
        private readonly UserObjectHandler _userObjects;
        private bool _reliableHeading;
        private readonly bool _reliablePosition;
        private Route _route;
        private int _next;

        public VoyageHandler(RouteHandler routes, UserObjectHandler userObjects)
        {
            _routes = routes;
            _userObjects = userObjects;
            Position = new GlobePoint(Angle.Deg(AppSettingsHelper.Read("OwnShipLatitude", -37.03348)), Angle.Deg(AppSettingsHelper.Read("OwnShipLongitude", 174.68127)));
            Heading = Angle.Deg(AppSettingsHelper.Read("OwnShipHeading", 45.0));
            Ground = new Vector(Angle.Deg(AppSettingsHelper.Read("OwnShipCourseOverGround", Heading.InDeg)), Speed.Knots(AppSettingsHelper.Read("OwnShipSpeedOverGround", 10.0)));
            MagneticVariation = Angle.Deg(AppSettingsHelper.Read("OwnShipMagneticVariation", 0.0));
            _reliableHeading = AppSettingsHelper.Read("OwnShipHeadingReliable", true);
            _reliablePosition = AppSettingsHelper.Read("OwnShipPositionReliable", true);

            Route route = ReadRoute(AppSettingsHelper.Read("OwnShipRoute", DefaultRoute),
                AppSettingsHelper.Read("OwnShipRouteName", "Route 1"));
            if (route != null)
            {
                _routes.Add(route);
                Follow(route, (int)AppSettingsHelper.Read("OwnShipRouteNextWaypoint", 1.0));
            }
        }

        /// <summary>Raised when the route being followed or the point steered to changes.</summary>
        public event EventHandler ActiveRouteChanged;

        public GlobePoint Position { get; }

        public Angle Heading { get; }

        /// <summary>Course and speed over ground.</summary>
        public Vector Ground { get; }

        /// <summary>Magnetic variation (east positive).</summary>
        public Angle MagneticVariation { get; }

        public bool HasReliableHeading()
        {
            return _reliableHeading;
        }

        /// <summary>The heading sensor drops out (false) or comes back (true).</summary>
        public void SetReliableHeading(bool reliable)
        {
            _reliableHeading = reliable;
        }

        public bool HasReliablePosition()
        {
            return _reliablePosition;
        }

        public bool HasActiveRoute
        {
            get { return _route != null; }
        }

        public Guid CurrentRouteID
        {
            get { return _route != null ? _route.ID : Guid.Empty; }
        }

        /// <summary>The point being steered to, or Guid.Empty.</summary>
        public Guid CurrentRoutePointID
        {
            get { return _route != null ? _route.Point(_next).ID : Guid.Empty; }
        }

        /// <summary>The rhumb line course of the leg being sailed (from own ship on a route's first leg without a start).</summary>
        public Angle LegCourse()
        {
            if (_route == null)
            {
                return Ground.Course;
            }
            GlobePoint from = _next > 0 ? _route.Point(_next - 1).Position : Position;
            return GlobeCalc.Instance(Curve.Rhumb).Course(from, _route.Point(_next).Position);
        }

        /// <summary>Where a point stands on the route being followed.</summary>
        public RoutePointRank Rank(Guid routePointID)
        {
            int index = _route != null ? _route.IndexOf(routePointID) : -1;
            if (index < 0)
            {
                return RoutePointRank.Stopped;
            }
            if (index < _next)
            {
                return RoutePointRank.Previous;
            }
            return index == _next ? RoutePointRank.Current : RoutePointRank.NotReached;
        }

        /// <summary>Goes to a waypoint: follows a temporary route from own ship's position to it.</summary>
        public void GoTo(UserObject waypoint)
        {
            if (_route != null && _route.IsTemporary)
            {
                _routes.Delete(_route.ID);
            }
            var route = new Route(waypoint.Name, true);
            route.Append(new RoutePoint(Position, string.Empty, Guid.Empty));
            route.Append(new RoutePoint(waypoint.Position, waypoint.Name, waypoint.ID));
            _routes.Add(route);
            Follow(route, 1);
            _userObjects.Announce(waypoint.ID, LocalUserObjectEventTypeEnum.Update);
        }

        private void Follow(Route route, int next)
        {
            _route = route;
            _next = Math.Max(0, Math.Min(next, route.Count - 1));
            EventMediatorFacade.Publish(new LocalRouteEventArgs(route.ID, LocalRouteEventTypeEnum.ActiveRouteChanged, string.Empty));
            if (ActiveRouteChanged != null)
            {
                ActiveRouteChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>A route from "lat,lon; lat,lon; ..." (degrees), or null when it has no point.</summary>
        private static Route ReadRoute(string text, string name)
        {
            var route = new Route(name, false);
            foreach (string item in text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] latLon = item.Split(',');
                if (latLon.Length != 2)
                {
                    continue;
                }
                var position = new GlobePoint(Angle.Deg(ParseDouble(latLon[0])), Angle.Deg(ParseDouble(latLon[1])));
                route.Append(new RoutePoint(position, "WP" + (route.Count + 1), Guid.Empty));
            }
            return route.Count > 0 ? route : null;
        }

        private static double ParseDouble(string text)
        {
            return double.Parse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
