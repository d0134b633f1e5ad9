using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.Applications.Radar
{
    /// <summary>
    /// Determines the type of shape.
    /// </summary>
    public class ShapeSearch : IShapeEnumMatch
    {
        /// <summary>
        /// matches the IShape object to a radar shape enum.
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        public RadarShapeEnum Match(IShape shape)
        {
            // Tests run in this order and the first match wins, so a subclass of an earlier type
            // maps to that type's value.
            if (shape is VRMEBLListSymbol)
            {
                return RadarShapeEnum.VRMEBLs;
            }
            else if (shape is SafeZoneSymbol)
            {
                return RadarShapeEnum.SafeZones;
            }
            else if (shape is TargetSymbol)
            {
                return RadarShapeEnum.Target;
            }                        
            else if (shape is TargetDetailsSymbol)
            {
                return RadarShapeEnum.TargetDetails;
            }
            else
            {
                // A null shape fails every is test and also lands here.
                return RadarShapeEnum.UNKNOWN;
            }
        }        
    }
}
