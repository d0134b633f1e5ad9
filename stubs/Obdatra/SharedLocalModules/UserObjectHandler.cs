// Stand-in for the suite's user object store (Torrimex.Obdatra.SharedLocalModules), written from the Radar application's calls.

using System;
using System.Collections.Generic;
using Torrimex.Obdatra.EventMediator;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>Keeps the user objects (waypoints) in memory and announces them with LocalUserObjectEventArgs.</summary>
    public class UserObjectHandler
    {
        private readonly Dictionary<Guid, UserObject> _objects = new Dictionary<Guid, UserObject>();

        /// <summary>Creates a waypoint at the position and returns its id.</summary>
        /// <param name="comment">a free text (none kept by this stand-in)</param>
        /// <param name="area">the area the object covers (none: a point object)</param>
        /// <param name="temporary">true for an object that is not announced to the other clients</param>
        public Guid Create(GlobePoint position, string name, string comment, SpecialUserObject special, GlobeArea area,
            ZoneFlags zoneFlags, UserObjectFlags displayFlags, bool temporary)
        {
            var waypoint = new WayPoint(position, name, UserObjectFlag.None, displayFlags);
            _objects.Add(waypoint.ID, waypoint);
            if (!temporary)
            {
                Announce(waypoint.ID, LocalUserObjectEventTypeEnum.Add);
            }
            return waypoint.ID;
        }

        /// <summary>The user object with the given id, or null.</summary>
        public UserObject UserObject(Guid id)
        {
            UserObject userObject;
            return _objects.TryGetValue(id, out userObject) ? userObject : null;
        }

        /// <summary>The user object a route point stands at: the one it names, else one at its position; or null.</summary>
        public UserObject UserObject(RoutePoint point)
        {
            if (point.WaypointID != Guid.Empty)
            {
                return UserObject(point.WaypointID);
            }
            foreach (UserObject userObject in _objects.Values)
            {
                if (userObject.Position.ExactlyEquals(point.Position))
                {
                    return userObject;
                }
            }
            return null;
        }

        public void Announce(Guid id, LocalUserObjectEventTypeEnum type)
        {
            EventMediatorFacade.Publish(new LocalUserObjectEventArgs(id, type, string.Empty));
        }
    }
}
