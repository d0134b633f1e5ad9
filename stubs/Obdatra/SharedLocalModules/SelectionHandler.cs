// Stand-in for the suite's chart selection (Torrimex.Obdatra.SharedLocalModules), written from the Radar application's calls.

using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>Selects a route, route point or user object; a selected waypoint can be gone to.</summary>
    public class SelectionHandler
    {
        private readonly UserObjectHandler _userObjects;
        private readonly VoyageHandler _voyage;

        public SelectionHandler(UserObjectHandler userObjects, VoyageHandler voyage)
        {
            _userObjects = userObjects;
            _voyage = voyage;
        }

        /// <param name="goTo">true: own ship goes to the selected user object (a temporary route to it becomes the active route)</param>
        public void Select(Guid routeID, Guid routePointID, Guid userObjectID, bool goTo)
        {
            UserObject waypoint = _userObjects.UserObject(userObjectID);
            if (goTo && waypoint != null)
            {
                _voyage.GoTo(waypoint);
            }
        }
    }
}
