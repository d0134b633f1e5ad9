//*********************************************************************
//
// RadarDeleteTargetIH Documentation
// The following requirement is identified in the design doc and the testing doc. 
// This class is used to implement the requirement. 
//
//  - REQ01: reqired to delete targets
//
//*********************************************************************
using System.Windows.Forms;

using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.Applications.Radar
{
    /// <summary>
    /// This class is required to implement the following requirements: 
    /// "REQ01 - delete target from vessel's radar"
    /// </summary>
    public class RadarDeleteTargetIH : RadarGZIH
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public RadarDeleteTargetIH() { }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ev"></param>
        /// <param name="sticky"></param>
        /// <returns></returns>
        public override bool MouseDown(object sender, MouseEventArgs ev, ref bool sticky)
        {
            // Reset before the hit test so both branches start from false; the base call may still
            // change it.
            sticky = false;
            GlobePoint pos = CursorPosition();

            // Only the Target layer is searched. A hit on a symbol of another type becomes null
            // through the as cast and falls through to the base handler.
            TargetSymbol target = Canvas.GetLayer(RadarLayerEnum.Target.ToString()).FindFirst(Canvas.GetContext(), pos) as TargetSymbol;   
            if (target != null)
            {
                ClearPositionMarker();
                target.Selected = true;
                SharedModuleManager.RadarTargetHandler.DeleteTarget(target.ID);
                // True marks the click as consumed, so the base handler is not run.
                return true;
            }

            return base.MouseDown(sender, ev, ref sticky);
        }
    }
}
