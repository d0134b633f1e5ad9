/*
 * Supplies the radar application: it reports why the app can't open and, when it can, builds the
 * radar pane and wires a RadarController to both the pane and this application.
 */
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.ServerStatusTracking;
using Torrimex.Obdatra.Common;

namespace Torrimex.Obdatra.Applications.Radar
{
	public sealed class RadarApplication : ApplicationBase
	{
		public RadarApplication()
		{

		}

        public override void Initialise()
		{
			
		}

		/// <summary>
		/// The checks run in order, so when both the network and the nav server nodes are down, the
		/// network reason is the one reported.
		/// </summary>
		public override AppUnavailableReason GetAppUnavailableReason(ChangePaneContentsEventArgs paneArgs)
		{
			if( !NetworkAvailabilityHandler.Instance.IsNetworkAvailable )
			{
                return AppUnavailableReason.NetworkConnectorNotAvailable;
			}

			if( !NodeStatusRegister.Instance.Online )
			{
				return AppUnavailableReason.NavServersNotAvailable;
			}

			return AppUnavailableReason.None;
		}

		protected override PaneBaseControl DeliverPaneChild(ChangePaneContentsEventArgs paneArgs)
		{
			RadarPaneForm paneForm = new RadarPaneForm();
			paneForm.Controller = new RadarController(paneForm, this);

			return paneForm;
		}
	}
}
