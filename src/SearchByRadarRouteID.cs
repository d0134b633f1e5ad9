/*
 * Search criterion matching a RadarRouteShape whose route ID equals the one given; shapes of other
 * types never match.
 */
using System;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.RouteUI;

namespace Torrimex.Obdatra.Applications.Radar
{
	public class SearchByRadarRouteID : Layer.ISearch
	{
		private Guid _ID;

		public SearchByRadarRouteID(Guid id)
		{
			_ID = id;
		}

		public bool Match(IShape shape)
		{
			RadarRouteShape lrs = shape as RadarRouteShape;
			if (lrs == null)
			{
				return false;
			}
			return _ID == lrs.ID;
		}
	}
}
