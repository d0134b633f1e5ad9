/*
 * Reads the current radar, heading and display settings and writes them into the application menu
 * buttons, panel by panel, so that the menu matches the state when it is set up. Settings come
 * from the shared radar and voyage handlers and from _TMng. Buttons are looked up by panel name
 * and button name, and a null result skips that button. Several steps write the value they just
 * read back into _TMng, or call helpers that enable dependent buttons. A separate method creates
 * the canvas view handler, or reuses the existing one, and pushes a default view onto it.
 */
using System;
using System.Resources;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.LanguageTranslation;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.Geometry;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.Applications.Radar.Support;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.Applications.PPI;
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Theme.Color;
using Torrimex.Obdatra.AppViewComponents;
using Torrimex.Obdatra.EventMediatorPublishableEvents;

namespace Torrimex.Obdatra.Applications.Radar
{
    public sealed partial class RadarController : ControllerBase
	{
		#region Memberfunctions

        /*-------------------------------------------------------------------*
		* SetUpInitialButtonsValue
		*-------------------------------------------------------------------*/
		public void SetUpInitialButtonsValue() 
		{         
			// Local data
			MultiButton 	button;
			// val is shared by every button below. Switches without a default case keep whatever
			// text was set for the previous button.
			string 	val;
			bool  		on = false;
			Torrimex.Obdatra.SharedLocalModules.RadarHandler 	radar = SharedModuleManager.RadarHandler;
			Torrimex.Obdatra.SharedLocalModules.VoyageHandler	voyage = SharedModuleManager.VoyageHandler;
			// Read once and used for both the motion and the orientation buttons.
			bool hdgdataReliable = voyage.HasReliableHeading();

			//--------------------------------------
			// Init the buttons on main menu
			//--------------------------------------
			// Radar connectivity button
			button = _pane.ApplicationMenu.GetButton("MainPanel", "btnRadarOnOff");
			// The button text is the RadarStatusEnum member name for the status value.
			// Enum.GetName returns null when no member has that value.
			MultiButton.SetValue(button, Enum.GetName(typeof(RadarStatusEnum), (int)radar.Status));
			
			// Track Target button
			try
			{
				// Passes whether MARPA is supported.
				RadarTTEnabledChanged(SharedModuleManager.RadarHandler.IsMARPASupported);
			}
				// These buttons may not be created yet
			catch 
			{
			}
	
			//--------------------------------------
			// Init buttons on Orientation menu
			//--------------------------------------
			// Position button
			button = _pane.ApplicationMenu.GetButton("OrientationPanel", "btnPosition");
			// Any position mode not listed here gives an empty string.
			switch (_TMng.PositionMode)
			{
			case PositionEnum.CentreArena:
				val = "Center";
				break;
			case PositionEnum.LookAheadArena:
				val = "LookAhead";
				break;
			case PositionEnum.Manual:
				val = "Manual";
				break;
			default:
				val = String.Empty;
				break;
			}

			MultiButton.SetValue(button, val);
			
			// Motion button
			button = _pane.ApplicationMenu.GetButton("OrientationPanel", "btnMotionMode");
			// Enable/disable the button depending on the reliability of the gyro-data received
			if (button != null)
			{
			    // Unlike the position button, this lookup is null-checked before use.
			    button.State = hdgdataReliable ? ButtonState.Enabled : ButtonState.Disabled;
			    // Any motion mode other than Relative is shown as "True".
			    val = (_TMng.MotionMode == MotionEnum.Relative) ? "Relative" : "True";
			    button.SetValue(val);
			}
			
			// Orientation button
			button = _pane.ApplicationMenu.GetButton("OrientationPanel", "btnOrientation");
			switch (_TMng.Orientation)
			{
			case OrientationEnum.CourseUp:
				val = "CourseUp";
				break;
			case OrientationEnum.HeadUp:
				val = "HeadUp";
				break;
			case OrientationEnum.NorthUp:
				val = "NorthUp";
				break;
			}
			
			if (button != null)
			{
                // Enable/disable the button depending on the reliability of the gyro-data received
                button.State = hdgdataReliable ? ButtonState.Enabled : ButtonState.Disabled;
				button.SetValue(val);
			}
			
			// Set offset button needs updating if any of the position buttons are pressed
			button = _pane.ApplicationMenu.GetButton("OrientationPanel", "btnGoToSetOffsetPanel");
			if (button != null)
			{
			    // The offset panel can only be reached when not in true motion.
			    button.State = (_TMng.MotionMode == MotionEnum.True) ? ButtonState.Disabled : ButtonState.Enabled;
			}

			//--------------------------------------
			// Init buttons on Presentation menu
			//--------------------------------------
			try
			{
				button = _pane.ApplicationMenu.GetButton("PresentationPanel", "btnClearTrails");
			}
			catch
			{
			}
			// The trail setting decides both the state of the clear-trails button and the text
			// shown on the trail button.
			if (_TMng.EnableTargetTrail == true)
			{
				if (button != null)
				{
					button.State = ButtonState.Enabled;
				}
				
				// Values are in seconds: 3600*24 = 86400 is shown as "Indefinite", and 15, 30, 60
				// and 180 get their own labels. Any other value leaves val unchanged.
				switch (_TMng.TargetTrailValue)
				{
				case 3600*24:
                    val = "Indefinite";
					break;
				case 30:
					val = "30 Seconds";
					break;
				case 15:
					val = "15 Seconds";
					break;
				case 180:
					val = "3 Minutes";
					break;
				case 60:
					val = "1 Minute";
					break;
				}
			}
			else
			{
				// With trails off, the trail button reads "Off" and clearing is disabled.
				val = "Off";
				if (button != null)
				{
					button.State = ButtonState.Disabled;
				}
			}

			try
			{
				button = _pane.ApplicationMenu.GetButton("PresentationPanel", "btnTargetTrails");
			}
			catch
			{
			}

			if (button != null)
			{
				// val still holds the trail text chosen above.
				button.SetValue(val);
			}
			
			try
			{
				button = _pane.ApplicationMenu.GetButton("PresentationPanel", "btnExpandTarget");
			}
			catch
			{
			}
			
			// TargetExpansion is a byte compared against the On member cast to byte, so any other
			// value shows "Off".
			val = (radar.TargetExpansion == (byte)TargetExpansionEnum.On) ? "On" : "Off";

			if (button != null)
			{
				button.SetValue(val);
			}
			
			try
			{
				button = _pane.ApplicationMenu.GetButton("PresentationPanel", "btnInterferenceRejection");
			}
			catch
			{
			}
			
			// IR is stored as a byte and matched against IREnum values. An unlisted value leaves
			// val unchanged.
			switch (radar.IR)
			{
			case (byte)IREnum.Off:
				val = "Off";
				break;
			case (byte)IREnum.Low:
				val = "Low";
				break;
			case (byte)IREnum.Medium:
				val = "Medium";
				break;
			case (byte)IREnum.High:
				val = "High";
				break;
			}

			if (button != null)
			{
				button.SetValue(val);
			}
			
			button = _pane.ApplicationMenu.GetButton("PresentationPanel", "btnPalette");
			if (button != null)
			{
				// The palette enum member name with each underscore turned into '|'. For example,
				// a member named A_B is shown as "A|B".
				val = _TMng.SpokePalette.ToString().Replace('_', '|');

				button.SetValue(val);
			}

			//--------------------------------------
			// Init buttons on Waypoints & Routes
			// menu
			//--------------------------------------
			button = _pane.ApplicationMenu.GetButton("WaypointsRoutesPanel", "btnShowActiveWaypoint");
			on = _TMng.ActiveWaypointOn;
			val = (on == true) ? "On" : "Off";

			if (button != null)
			{
				button.SetValue(val);
				// The helper only stores the flag in _TMng, so this writes back the value just
				// read. It runs only when the button exists.
				DisplayActiveWaypoint(on);
			}
			
			button = _pane.ApplicationMenu.GetButton("WaypointsRoutesPanel", "btnShowActiveRoute");
			on = _TMng.ActiveRouteOn;
			val = (on == true) ? "On" : "Off";

			if (button != null)
			{
				button.SetValue(val);
				DisplayActiveRoute(on);
			}

			button = _pane.ApplicationMenu.GetButton("WaypointsRoutesPanel", "btnShowWaypointsRoutesDetails");
			on = _TMng.ActiveRouteDetailsOn;
			val = (on == true) ? "On" : "Off";

			if (button != null)
			{
				button.SetValue(val);
				DisplayDetails(on);
			}

			
			//--------------------------------------
			// Init buttons on Adjust Radar menu
			//--------------------------------------
			SetInitAdjustRadarValue();
		
			//----------------------------------------
			// Init Range and Bearing menu
			//----------------------------------------
			button = _pane.ApplicationMenu.GetButton("RangeBearingPanel", "btnRangeRings");
			if (button != null)
			{
				on = _TMng.RingsOn;
				val = (on == true) ? "On" : "Off";
				button.SetValue(val);

				// Stores the flag it just read, unchanged.
				_TMng.RingsOn = on;
			}

			button = _pane.ApplicationMenu.GetButton("RangeBearingPanel", "btnEBLReference");
			if (button != null)
			{
				on = (_TMng.EBLRef == EBLReferenceEnum.North) ? true : false;
				val = (on == true) ? "North" : "Relative";
				button.SetValue(val);

				_TMng.EBLRef = ((on == true)? EBLReferenceEnum.North : EBLReferenceEnum.Relative);
			}

			button = _pane.ApplicationMenu.GetButton("RangeBearingPanel", "btnNorthIndicator");
			if (button != null)
			{
				on = _TMng.NorthIndicatorOn;
				val = (on == true) ? "On" : "Off";
				button.SetValue(val);
				_TMng.NorthIndicatorOn = on;
			}

			//----------------------------------------
			// Init VRM / EBL menu
			//----------------------------------------
			button = _pane.ApplicationMenu.GetButton("VRMEBL1Panel", "btnVRMEBL1");
			if (button != null)
			{
				on = _TMng.EBLVRM1On;
				val = (on == true) ? "On" : "Off";
				button.SetValue(val);

				_TMng.EBLVRM1On = on;
			}
			
			button = _pane.ApplicationMenu.GetButton("VRMEBL2Panel", "btnVRMEBL2");
			if (button != null)
			{
				on = _TMng.EBLVRM2On;
				val = (on == true) ? "On" : "Off";
				button.SetValue(val);

				_TMng.EBLVRM2On = on;
			}

			// Now set up the "enabling" or "disabling" of the 1st and 2nd VRM/EBL 
			// buttons based on whether the VRM/EBLs are enabled or disabled

			button = _pane.ApplicationMenu.GetButton("VRMEBL1Panel", "btnVRMEBL1Data");
			if (button != null)
			{
				on = _TMng.EBLVRM1DetailsOn;
				val = (on == true) ? "On" : "Off";
				button.SetValue(val);

				_TMng.EBLVRM1DetailsOn = on;
			}
			
			button = _pane.ApplicationMenu.GetButton("VRMEBL2Panel", "btnVRMEBL2Data");
			if (button != null)
			{
				on = _TMng.EBLVRM2DetailsOn;
				val = (on == true) ? "On" : "Off";
				button.SetValue(val);

				_TMng.EBLVRM2DetailsOn = on;
			}

			// Runs after the on/off flags above are final, because the dependent buttons' states
			// are derived from them.
			EnableVRMEBLButton1();
			EnableVRMEBLButton2();

			if ((_TMng.EBLVRM1On == false) && (_TMng.EBLVRM2On == true))
			{
				_TMng.EBLVRMSetCurrent(1);
			}
			else
			{
				_TMng.EBLVRMSetCurrent(0);
			}
			
			// MARPA options
			InitMARPAOptionsButtons();
			
			// Guard zones
			GuardZoneInit();
		}
		
		/// <summary>
		/// The first call creates a RadarViewHandler on the pane's canvas and registers it with the
		/// canvas. Later calls pop the current view when an interaction handler is present. Either
		/// way, a new "DefaultView1" with a RadarGZIH interaction handler is then pushed. Any
		/// exception, including a failed cast of _pane to RadarPaneForm, is published and not
		/// rethrown.
		/// </summary>
		private void SetDefaultView()
		{
			try
			{
				if( _ViewHandler == null)
				{
					_ViewHandler = new RadarViewHandler(((RadarPaneForm) _pane)._Canvas);
					((RadarPaneForm) _pane)._Canvas.SetViewHandler(_ViewHandler);				
				}
				else
				{
					if(_ViewHandler.CurrentInteractionHandler != null)
					{
						// The view on top of the handler is removed before the new default view is
						// pushed.
						_ViewHandler.Pop();
					}
				}

				_View = new AppView("DefaultView1");
				_View.InteractionHandler = new RadarGZIH();

				_ViewHandler.Push(_View);
			}
			catch(Exception ex)
			{
				ExceptionManager.Publish(ex);
			}
		}
		
		/// <summary>
		/// Enables the floating-EBL, data, adjust-VRM and adjust-EBL buttons of the first VRM/EBL
		/// panel when that line is on, and disables them when it is off. Buttons that are not found
		/// are skipped.
		/// </summary>
		private void EnableVRMEBLButton1()
		{
			bool on  = _TMng.EBLVRM1On;
			bool det = _TMng.EBLVRM1DetailsOn;
			
			MultiButton button = _pane.ApplicationMenu.GetButton("VRMEBL1Panel", "btnGoToFloatingEBL1Panel");
			if(button != null)
			{
                button.State = on ? ButtonState.Enabled : ButtonState.Disabled;
			}
			
			button = _pane.ApplicationMenu.GetButton("VRMEBL1Panel", "btnVRMEBL1Data");
			if(button != null)
			{
                button.State = on ? ButtonState.Enabled : ButtonState.Disabled;
			}
			
			button = _pane.ApplicationMenu.GetButton("VRMEBL1Panel", "btnAdjustVRM1");
			if(button != null)
			{
                button.State = on ? ButtonState.Enabled : ButtonState.Disabled;
			}
			
			button = _pane.ApplicationMenu.GetButton("VRMEBL1Panel", "btnAdjustEBL1");
			if(button != null)
			{
                button.State = on ? ButtonState.Enabled : ButtonState.Disabled;
			}
		}

		/// <summary>
		/// Same as the first-line method, but reads the second line's flag and acts on the
		/// VRMEBL2Panel buttons.
		/// </summary>
		private void EnableVRMEBLButton2()
		{
			bool on  = _TMng.EBLVRM2On;
			bool det = _TMng.EBLVRM2DetailsOn;

			MultiButton button = _pane.ApplicationMenu.GetButton("VRMEBL2Panel", "btnGoToFloatingEBL2Panel");
			if(button != null)
			{
                button.State = on ? ButtonState.Enabled : ButtonState.Disabled;
			}
			
			button = _pane.ApplicationMenu.GetButton("VRMEBL2Panel", "btnVRMEBL2Data");
			if(button != null)
			{
                button.State = on ? ButtonState.Enabled : ButtonState.Disabled;
			}
			
			button = _pane.ApplicationMenu.GetButton("VRMEBL2Panel", "btnAdjustVRM2");
			if(button != null)
			{
                button.State = on ? ButtonState.Enabled : ButtonState.Disabled;
			}
			
			button = _pane.ApplicationMenu.GetButton("VRMEBL2Panel", "btnAdjustEBL2");
			if(button != null)
			{
                button.State = on ? ButtonState.Enabled : ButtonState.Disabled;
			}
		}
		
		/// <summary>
		/// Stores the flag in _TMng and does nothing else.
		/// </summary>
		private void DisplayActiveWaypoint(bool on)
		{
			_TMng.ActiveWaypointOn = on;
		}

		/// <summary>
		/// Stores the route flag in _TMng and does nothing else.
		/// </summary>
		private void DisplayActiveRoute(bool on)
		{
			_TMng.ActiveRouteOn = on;
		}

		/// <summary>
		/// Stores the route-details flag in _TMng and does nothing else.
		/// </summary>
		private void DisplayDetails(bool on)
		{
			_TMng.ActiveRouteDetailsOn = on;
		}
				
		#endregion
    }
}
