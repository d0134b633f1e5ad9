/*
 * Interaction handler that, on mouse down, clears the position marker and asks the shared target
 * handler to acquire a target at the cursor's globe position, unless a target symbol already lies
 * there. The target type sent with the request is whatever SetAquiredTargetType last stored.
 */
using System.Windows.Forms;

using Torrimex.Obdatra.EventMediator;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UICanvas;
using static Torrimex.Obdatra.UICanvas.Layer;

namespace Torrimex.Obdatra.Applications.Radar
{
    public class RadarAcquireTargetIH : RadarDefaultIH
    {
        private  TargetTypeEnum _Type;
        public RadarAcquireTargetIH()
            : base()
        {
        }

        public void SetAquiredTargetType(TargetTypeEnum type)
        {
            // The type is written under a lock on the canvas object, so it is set while holding
            // the same lock other code may take on the canvas.
            lock (Canvas)
            {
                _Type = type;
            }
        }

        public override bool MouseDown(object sender, MouseEventArgs ev, ref bool sticky)
        {
            sticky = false;
            ClearPositionMarker();

            GlobePoint pt = CursorPosition();
            TargetSymbol symbol = Canvas.GetLayer("Target").FindFirst(Canvas.GetContext(),
                pt) as TargetSymbol;
            if (symbol != null)
            {
                // A click on an existing target is consumed without acquiring a second target at
                // the same spot.
                return true;
            }

            SharedModuleManager.RadarTargetHandler.AcquireTarget(pt, _Type);

            return true;
        }
    }
}
