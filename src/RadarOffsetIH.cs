/*
 * Interaction handler for shifting the radar picture: a mouse press clears the position marker,
 * passes the clicked pixel point to RadarCanvas.OffsetChanged, and always reports the click as
 * handled.
 */
using System;
using System.Windows.Forms;

using Torrimex.Obdatra.GlobalEvent;
using Torrimex.Obdatra.SharedLocalModules ;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.Applications.Radar
{
	public class RadarOffsetIH : RadarGZIH
	{
		#region Public Instance Methods

		public RadarOffsetIH()
		{
		}

		public override bool MouseDown(Object sender, MouseEventArgs ev, ref bool sticky)
		{
			sticky = false;

			ClearPositionMarker();

			RadarCanvas rc = Canvas as RadarCanvas;

			if (rc != null)
			{
				rc.OffsetChanged(new System.Drawing.Point(ev.X, ev.Y));
			}

            return true;
		}

		#endregion
	}
}
