/*
 * Moves the floating EBL centre to the cursor on a mouse press over a radar canvas. It updates the
 * first VRM/EBL list symbol in the EBL/VRM layer, publishes the new centre and redraws. Otherwise
 * the base handler takes the press.
 */
using System.Windows.Forms;

using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.EventMediator;

namespace Torrimex.Obdatra.Applications.Radar
{
	public class RadarFloatingEBLIH:RadarGZIH
	{
		public RadarFloatingEBLIH()
		{
		}

		
		public override bool MouseDown(object sender, MouseEventArgs ev, ref bool sticky)
		{
			GlobePoint pos = this.CursorPosition();
			//I expect the canvas is RadarCanvas.
			if(this.Canvas is RadarCanvas)
			{
				sticky = false;
				VRMEBLListSymbol symbol = this.Canvas.GetLayer(RadarLayerEnum.EBLVRM.ToString()).FindFirst(new SharedLocalModules.SearchBySymbolType(typeof(VRMEBLListSymbol))) as VRMEBLListSymbol; 
				if (symbol != null)
				{
					this.ClearPositionMarker ();
					symbol.EBLFloatingCenterChanged(pos);

					//Publish the local floating center EBL point.
					EventMediatorFacade.Publish(new EventMediatorPublishableEvents.LocalEBLFloatCenterEventArgs(pos));
					this.Canvas.Redraw();

					return true;
				}
			}
			// Reached when the canvas is not a RadarCanvas or the layer has no such symbol; in the
			// latter case sticky is already false.
			return base.MouseDown (sender, ev, ref sticky);
		}

	}
}
