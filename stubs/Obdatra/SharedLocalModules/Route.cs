// Stand-in for the suite's route data (Torrimex.Obdatra.SharedLocalModules), written from the Radar application's calls.

using System;
using System.Collections.Generic;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>A route: its points in sailing order.</summary>
    public class Route
    {
        private readonly List<RoutePoint> _points = new List<RoutePoint>();

        public Route(string name, bool isTemporary)
        {
            ID = Guid.NewGuid();
            Name = name;
            IsTemporary = isTemporary;
        }

        public Guid ID { get; }

        public string Name { get; }

        /// <summary>True for a route made to go to one waypoint from own ship's position.</summary>
        public bool IsTemporary { get; }

        public int Count
        {
            get { return _points.Count; }
        }

        public RoutePoint Point(int index)
        {
            return _points[index];
        }

        /// <summary>The point of this route that stands at the given user object (waypoint), or null.</summary>
        public RoutePoint Waypoint(Guid waypointID)
        {
            return _points.Find(p => p.WaypointID != Guid.Empty && p.WaypointID == waypointID);
        }

        public void Append(RoutePoint point)
        {
            _points.Add(point);
        }

        /// <summary>The index of the point with the given id, or -1.</summary>
        public int IndexOf(Guid routePointID)
        {
            return _points.FindIndex(p => p.ID == routePointID);
        }
    }

    /// <summary>A point of a route, standing at a position or at a user object (a waypoint).</summary>
    public class RoutePoint
    {
        public RoutePoint(GlobePoint position, string name, Guid waypointID)
        {
            ID = Guid.NewGuid();
            Position = position;
            Name = name;
            WaypointID = waypointID;
        }

        public Guid ID { get; }

        public GlobePoint Position { get; }

        public string Name { get; }

        /// <summary>The user object the point stands at, or Guid.Empty.</summary>
        public Guid WaypointID { get; }
    }

    /// <summary>
    /// Where a point of the route being followed stands: the point being steered to (Current, also
    /// called Next and Primary), the points already passed (Previous, Reached, Secondary), the points
    /// still ahead (NotReached, Destination, Tertiary), or a point of a route not being followed (Stopped).
    /// </summary>
    public enum RoutePointRank
    {
        Previous = 0,
        Reached = 0,
        Secondary = 0,
        Current = 1,
        Next = 1,
        Primary = 1,
        NotReached = 2,
        Destination = 2,
        Tertiary = 2,
        Stopped = 3
    }

    /// <summary>What happened to a route.</summary>
    public enum LocalRouteEventTypeEnum
    {
        RouteAdded,
        RouteDeleted,
        ActiveRouteChanged
    }
}
