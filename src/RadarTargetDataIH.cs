/*
 * Lets the user pick radar targets on the Target layer. A click on a target symbol makes it the
 * canvas's current target, selected and showing details, and releasing the mouse clears the
 * selection highlight. The CPA and details helpers act on the current target, except HideCPA,
 * which clears CPA on every target symbol. Clicks that miss a target fall through to the base
 * handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.GlobalEvent;
using Torrimex.Obdatra.EventMediatorPublishableEvents;

namespace Torrimex.Obdatra.Applications.Radar
{
	public class RadarTargetDataIH : RadarGZIH
	{
		#region Public Instance Methods

		public RadarTargetDataIH()
		{
		}

		public void HideCPA()
		{
			IList targets = Canvas.GetLayer(RadarLayerEnum.Target.ToString()).FindAll() ;

			foreach( IShape shape in targets )
			{
				TargetSymbol ts = shape as TargetSymbol ;

				if( ts != null )
				{
					ts.ShowCPA = false ;
				}
			}
		}

		public void ShowCPA()
		{
			TargetSymbol ts = GetCurrentTargetShape() ;

			if( ts != null )
			{
				ts.ShowCPA = true ;
			}
		}

		public void HideDetails()
		{
			TargetSymbol ts = GetCurrentTargetShape() ;

			if( ts != null )
			{
				ts.ShowDetails = false ;
			}
		}

		public void ShowDetails()
		{
			TargetSymbol ts = GetCurrentTargetShape() ;

			if( ts != null )
			{
				ts.ShowDetails = true ;
			}
		}

		public override bool MouseDown(Object sender, System.Windows.Forms.MouseEventArgs ev, ref bool sticky)
		{
			sticky = false;			
			Layer ly = Canvas.GetLayer( RadarLayerEnum.Target.ToString() );
			GlobePoint gp = CursorPosition();
			TargetShapeSearch searcher = new TargetShapeSearch( Canvas.GetContext(), gp );

			// The search uses the canvas context and the cursor position, and the first target
			// symbol it matches counts as the hit.
			TargetSymbol clickedShape = ly.FindFirst(searcher) as TargetSymbol;
			if (clickedShape != null)
			{
				if (_RadarCanvas != null)
				{
					RadarDefaultIH.DisableTargetDetails disableDetails = new RadarDefaultIH.DisableTargetDetails();
					disableDetails.CurrentTargetID = clickedShape.ID;
					
					// Details on other targets are switched off through a predicate carrying the
					// clicked ID, before the clicked target is made current.
					_RadarCanvas.DisableDetailsOnTargetsShapes(new Predicate<TargetSymbol>(disableDetails.Execute));
					
					_RadarCanvas.CurrentTargetID = clickedShape.ID;

					clickedShape.Selected = true;
					// CPA display follows the canvas-wide ShowCPA setting.
					clickedShape.ShowCPA = _RadarCanvas.ShowCPA;
					clickedShape.ShowDetails = true;
				}
				ClearPositionMarker();
				return true;
			}
			return base.MouseDown (sender, ev, ref sticky);
		}

		public override bool MouseUp(Object sender, System.Windows.Forms.MouseEventArgs ev)
		{
			TargetSymbol ts = GetCurrentTargetShape() ;

			if( ts != null )
			{
				ts.Selected = false ;
			}

			return base.MouseUp (sender, ev);
		}

		#endregion
	}
}
