/*
 * Sets up the radar's view stack and adjusts mouse clipping and the cursor as the menu opens or
 * closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Obdatra.Applications.Radar
{
	public class RadarViewHandler : ViewHandler
	{
		#region Public Instance Methods

		public RadarViewHandler(RadarCanvas canvas) : base(canvas)
		{
            // The canvas is centred on the voyage handler's position, and the base view takes its
            // input through RadarGZIH.
            canvas.Center = SharedModuleManager.VoyageHandler.Position;

			AppView v = new AppView("RadarBase");
			v.InteractionHandler = new RadarGZIH();

			Push(v);
		}

		#endregion

		#region ViewHandler Overrides

		public override void SetMenuMode(bool menuMode)
		{
			// Acts only when the cursor manager has the ClipMouse feature: menu mode frees the
			// cursor, and leaving it clips the cursor again. A canvas control shape is taken off
			// the default layer in menu mode and restored afterwards, with the system cursor kept
			// hidden; without such a shape, the system cursor shows only outside menu mode.
			if (CursorManager.Instance.HasFeature(CursorFeature.ClipMouse))
			{
				Cursor.Clip = (menuMode) ? Rectangle.Empty : CursorClippingRectangle();
				
                IShape cTool = Canvas.ControlShape;
				
                if (cTool != null)
				{
					Layer ly = Canvas.GetLayer(RadarLayerEnum.Default.ToString());
					
                    if (menuMode)
                    {
                        ly.Remove(cTool);
                    }
					else
                    {
                        ly.Add(cTool);
                    }
					
                    CursorManager.Instance.CursorShowing(false);
					
                    Canvas.Redraw();
				}
				else
				{
					CursorManager.Instance.CursorShowing(!menuMode);
				}
			}
		}

		#endregion

        #region Private String properties

        protected string TypeName
        {
            get { return "RadarViewHandler"; }
        }

        #endregion
	}
}
