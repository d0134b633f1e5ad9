/*
 * Search predicate that matches a shape only when it is a RadarPositionMarkerSymbol or derives
 * from it.
 */
using Torrimex.Obdatra.UICanvas;

using static Torrimex.Obdatra.UICanvas.Layer;

namespace Torrimex.Obdatra.Applications.Radar
{
    public class PositionMarkerShapeSearch : ISearch
    {
        public PositionMarkerShapeSearch()
        {
        }

        #region ISearch Members

        public bool Match(IShape shape)
        {
            return shape is RadarPositionMarkerSymbol;
        }

        #endregion
    }
}
