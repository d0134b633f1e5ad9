// Stand-in for the suite's route store (Torrimex.Obdatra.SharedLocalModules), written from the Radar application's calls.

using System;
using System.Collections.Generic;
using Torrimex.Obdatra.EventMediator;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>Keeps the routes in memory and announces them with LocalRouteEventArgs.</summary>
    public class RouteHandler
    {
        private const string PrefixKey = "_Prefix";

        private readonly Dictionary<Guid, Route> _routes = new Dictionary<Guid, Route>();
        private readonly Dictionary<string, int> _nameCounters = new Dictionary<string, int>();

        /// <summary>The route with the given id, or null.</summary>
        public Route Route(Guid id)
        {
            Route route;
            return _routes.TryGetValue(id, out route) ? route : null;
        }

        /// <summary>
        /// A new name from a translated prefix and a running number ("Waypoint001"). An untranslated
        /// prefix key "_PrefixX" gives the prefix "X".
        /// </summary>
        public string GenerateName(string prefixKey)
        {
            string prefix = LT.Get(prefixKey);
            if (prefix == prefixKey && prefix.StartsWith(PrefixKey, StringComparison.Ordinal))
            {
                prefix = prefix.Substring(PrefixKey.Length);
            }
            int count;
            _nameCounters.TryGetValue(prefix, out count);
            _nameCounters[prefix] = ++count;
            return string.Format("{0}{1:000}", prefix, count);
        }

        public void Add(Route route)
        {
            _routes[route.ID] = route;
            EventMediatorFacade.Publish(new LocalRouteEventArgs(route.ID, LocalRouteEventTypeEnum.RouteAdded, string.Empty));
        }

        public void Delete(Guid id)
        {
            if (_routes.Remove(id))
            {
                EventMediatorFacade.Publish(new LocalRouteEventArgs(id, LocalRouteEventTypeEnum.RouteDeleted, string.Empty));
            }
        }
    }
}
