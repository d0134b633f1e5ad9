/*
 * Search criterion matching any RadarRouteShape on a layer, whatever its route ID.
 */
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.RouteUI;

namespace Torrimex.Obdatra.Applications.Radar
{
	public class RadarRouteShapeSearch : Layer.ISearch
	{
		public bool Match(IShape shape)
		{
			return null != shape as RadarRouteShape;
		}
	};
}
