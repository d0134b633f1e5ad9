/*
 * Handles the radar application's menu panel navigation and button callbacks. Each GoTo handler
 * selects a named panel in _pane.ApplicationMenu. Some handlers also push an AppView with its own
 * interaction handler onto _ViewHandler and switch the UI to pane mode. The matching Return
 * handlers pop that view through DoPopViewHandler and then select the panel to go back to. Button
 * callbacks read the chosen option string from e.EventTemplate.DomainData, apply it to
 * SharedModuleManager.RadarHandler or _TMng, and then mark the matching child of the button as
 * selected.
 */
namespace Torrimex.Obdatra.Applications.Radar {
	using System;
	using System.Windows.Forms;

	using Torrimex.Obdatra.Common;
	using Torrimex.Obdatra.Common.UI;
	using Torrimex.Obdatra.SharedLocalModules;
	using Torrimex.Obdatra.Geometry;
	using Torrimex.Obdatra.Quantities;
	using Torrimex.Obdatra.ClientChannels;
	using Torrimex.Obdatra.EventMediatorPublishableEvents;
	using Torrimex.Obdatra.EventMediatorInterface;
	using Torrimex.Obdatra.AppView.ViewComponents;
	using Torrimex.Obdatra.UICanvas;
	using Torrimex.Obdatra.Applications.Common;
	using Torrimex.Obdatra.ApplicationBase;
	using Torrimex.Toolkit.ExceptionManagement;
	using Torrimex.Toolkit.LanguageTranslation;
	using Torrimex.Obdatra.Common.UnitConversion;
	using Torrimex.Obdatra.Settings;
	using Torrimex.Obdatra.Configuration;

	using ButtonState = Torrimex.Obdatra.Common.UI.ButtonState;

	public sealed partial class RadarController : ControllerBase {

		#region Dummy Delegate
		private void DummyDelegate0(object sender, MultiChangedEventArgs e) {
			MessageBox.Show("Not Implemented Yet");
		}
		#endregion


		#region View Helpers
		/// <summary>
		/// Exposes SetDefaultView to callers outside the class.
		/// </summary>
		public void ResetDefaultIH() {
			SetDefaultView();
		}

		/// <summary>
		/// Pops the top view only when a handler and a current view both exist. With no view to
		/// pop, or if Pop throws, it falls back to SetDefaultView, so a failed pop does not reach
		/// the Return handlers that call it.
		/// </summary>
		private void DoPopViewHandler() {
			try {
				if ((null != _ViewHandler) && (null != _ViewHandler.CurrentView)) {
					_ViewHandler.Pop();
				} else {
					SetDefaultView();
				}
			} catch {
				SetDefaultView();
			}
		}

		private void PopIHAndGoToMainMenu(object sender, MultiChangedEventArgs e) {
			DoPopViewHandler();
			GoToMainMenuPanel(sender, e);
		}
		private void BackFromContextMenu(object sender, MultiChangedEventArgs e) {
			ReturnFromContextMenu();
		}

		/// <summary>
		/// Restores the panel stored in _NotContextCurrentPanelName and then calls StatusChanged
		/// with the radar's current status, as GoToMainMenuPanel does for MainPanel.
		/// </summary>
		private void ReturnFromContextMenu() {
			_pane.ApplicationMenu.SetCurrentPanel(_NotContextCurrentPanelName);
			StatusChanged(SharedModuleManager.RadarHandler.Status);
		}

		private void GoToMainMenuPanel(object sender, MultiChangedEventArgs e) {
			_pane.ApplicationMenu.SetCurrentPanel("MainPanel");
			StatusChanged(SharedModuleManager.RadarHandler.Status);			
		}

		/// <summary>
		/// MARPAPanel carries its own btnShowTargetHistory copy, so the history buttons are synced
		/// each time the panel is entered.
		/// </summary>
		private void GoToMARPA(object sender, MultiChangedEventArgs e) {
			_pane.ApplicationMenu.SetCurrentPanel("MARPAPanel");
			this.UpdateMARPAHistoryButtons();
		}

		private void GoToPresentationPanel(object sender, MultiChangedEventArgs e)  {
			
			// Any failure in the panel switch or the button setup is published through
			// ExceptionManager instead of being thrown back to the menu.
			try {
				_pane.ApplicationMenu.SetCurrentPanel("PresentationPanel");

				// Extra code to set the button text. Done here rather then building into menu
				// Target Expand

				MultiButton button;
				button = this._pane.ApplicationMenu.GetButton("btnExpandTarget");

				if (null != button) {
					// The byte stored in the radar handler is cast to its enum and printed by name
					// with ToString("G"). Underscores become spaces before translation, so a
					// member named like A_B is looked up as "A B".
					button.AdditionalButtonText = LT.Get(((TargetExpansionEnum) SharedModuleManager.RadarHandler.TargetExpansion).ToString("G").Replace("_"," "));
				}

				// Interference Rejection

				button = this._pane.ApplicationMenu.GetButton("btnInterferenceRejection");

				if (null != button) {
					// Unlike target expansion, the IR enum name is translated as printed, with no
					// underscore replacement.
					button.AdditionalButtonText = LT.Get(((IREnum) SharedModuleManager.RadarHandler.IR).ToString("G"));
				}
			} catch (Exception e1) {
				// publish the exception
				Torrimex.Toolkit.ExceptionManagement.ExceptionManager.Publish(e1);
			}
		}

		private void GoToRangeBearingPanel(object sender, MultiChangedEventArgs e) {
			
			try {
				_pane.ApplicationMenu.SetCurrentPanel("RangeBearingPanel");
			} catch (Exception e1) {
				// publish the exception
				Torrimex.Toolkit.ExceptionManagement.ExceptionManager.Publish(e1);
			}
		}
		#endregion

		#region Callbacks

		#region VRM/EBL

		/// <summary>
		/// Each Return handler pops the view pushed by its GoTo counterpart first and only then
		/// selects the panel to return to. For example, ReturnFromFloatingEBL1 undoes
		/// GoToFloatingEBL1Panel and lands on VRMEBL1Panel.
		/// </summary>
		private void ReturnFromFloatingEBL1(object sender, MultiChangedEventArgs e) {
			DoPopViewHandler();
			GoToVRMEBL1Panel(sender, e);
		}

		private void ReturnFromFloatingEBL2(object sender, MultiChangedEventArgs e) {
			DoPopViewHandler();
			GoToVRMEBL2Panel(sender, e);
		}

		private void ReturnFromSettingOffset(object sender, MultiChangedEventArgs e) {
			DoPopViewHandler();
			GoToOrientationPanel(sender, e);
			// Switches back to menu mode, reversing the SetPaneModeAndNotify call made when the
			// set-offset view was pushed.
			SharedModuleManager.UIModeHandler.SetMenuModeAndNotify();
		}
		#endregion

		#region Orientation
		
		private void ReturnFromBearingAlignment(object sender, MultiChangedEventArgs e) {
			DoPopViewHandler();
			GoToMainMenuPanel(sender, e);
		}
		#endregion

		#region Adjust Radar
		private void ReturnFromInstallationPanel(object sender, MultiChangedEventArgs e) {
			DoPopViewHandler();
			GoToAdjustRadarPanel(sender, e);
		}
		#endregion

		#region Guard Zones

		private void ReturnFromGuardZones(object sender, MultiChangedEventArgs e) {
			DoPopViewHandler();
			GoToMainMenuPanel(sender, e);
		}
		#endregion

		#region MARPA

		private void ReturnFromAcquireTarget(object sender, MultiChangedEventArgs e) {			
			DoPopViewHandler();
			GoToMARPA(sender, e);
		}

		private void ReturnFromShowTargetData(object sender, MultiChangedEventArgs e) {
			DoPopViewHandler();
			// Returning from target data goes to MARPAPanel, because GoToMonitorTargetsPanel
			// selects that panel.
			GoToMonitorTargetsPanel(sender, e);
		}

		private void ReturnFromCancellTarget(object sender, MultiChangedEventArgs e) {			
			DoPopViewHandler();
			GoToMARPA(sender, e);
		}
		#endregion

		#endregion


		#region EBLVRM

		/// <summary>
		/// Copies the four VRM/EBL on/off flags from _TMng onto their buttons. Each button is
		/// looked up within its own panel, so btnVRMEBL2Data is found only in VRMEBL2Panel.
		/// </summary>
		private void InitEBLVRMButtons() {
			MultiButton button = _pane.ApplicationMenu.GetButton("VRMEBL1Panel", "btnVRMEBL1");
			MultiButton.SetOnOff(button, _TMng.EBLVRM1On);

			button = _pane.ApplicationMenu.GetButton("VRMEBL2Panel", "btnVRMEBL2");
			MultiButton.SetOnOff(button, _TMng.EBLVRM2On);

			button = _pane.ApplicationMenu.GetButton("VRMEBL1Panel", "btnVRMEBL1Data");
			MultiButton.SetOnOff(button, _TMng.EBLVRM1DetailsOn);

			button = _pane.ApplicationMenu.GetButton("VRMEBL2Panel", "btnVRMEBL2Data");
			MultiButton.SetOnOff(button, _TMng.EBLVRM2DetailsOn);
		}

		private void GoToVRMEBL1Panel(object sender, MultiChangedEventArgs e) {
			_pane.ApplicationMenu.SetCurrentPanel("VRMEBL1Panel");
			// Index 0 is the first VRM/EBL and index 1 the second, matching the floating-EBL
			// handlers below.
			_TMng.EBLVRMSetCurrent(0);
			InitEBLVRMButtons();			
			this.SetUpRangeBearing1Buttons();
			SharedModuleManager.UIModeHandler.SetMenuModeAndNotify();
		}

		private void GoToFloatingEBL1Panel(object sender, MultiChangedEventArgs e) {
			try {
				// The order inside the try is: select the panel, make EBL 0 current, push the
				// floating view, set the centre button, enter pane mode. If an earlier step
				// throws, the later steps are skipped. ReturnFromFloatingEBL1 pops this view.
				_pane.ApplicationMenu.SetCurrentPanel("FloatingEBL1Panel");
				//... the EBL must be changed if neccesary
				_TMng.EBLVRMSetCurrent(0);
				_View = new AppView("FloatingEBL1View");
				_View.InteractionHandler = new RadarFloatingEBLIH();
				_ViewHandler.Push(_View);
				// The centre button shows Off while _TMng reports the current EBL as offset, and
				// On otherwise.
				SetButtonState("btnCentreEBL1", this._TMng.IsEBLOffset() ? "Off" : "On");
				SharedModuleManager.UIModeHandler.SetPaneModeAndNotify();
			} catch (Exception e1) {
				// publish the exception
				Torrimex.Toolkit.ExceptionManagement.ExceptionManager.Publish(e1);
			}
		}

		private void GoToVRMEBL2Panel(object sender, MultiChangedEventArgs e) {
		_pane.ApplicationMenu.SetCurrentPanel("VRMEBL2Panel");
		_TMng.EBLVRMSetCurrent(1);
		this.InitEBLVRMButtons();
			this.SetUpRangeBearing2Buttons();
			SharedModuleManager.UIModeHandler.SetMenuModeAndNotify();
		}

		private void GoToFloatingEBL2Panel(object sender, MultiChangedEventArgs e) {
			try {
				_pane.ApplicationMenu.SetCurrentPanel("FloatingEBL2Panel");
				//... the EBL must be changed if neccesary
				_TMng.EBLVRMSetCurrent(1);
				_View = new AppView("FloatingEBL2View");
				_View.InteractionHandler = new RadarFloatingEBLIH();
				_ViewHandler.Push(_View);
				SetButtonState("btnCentreEBL2", this._TMng.IsEBLOffset() ? "Off" : "On");
				SharedModuleManager.UIModeHandler.SetPaneModeAndNotify();
			} catch (Exception e1) {
				// publish the exception
				Torrimex.Toolkit.ExceptionManagement.ExceptionManager.Publish(e1);
			}
		}
		#endregion


		#region Orientation Panel
		private void GoToOrientationPanel(object sender, MultiChangedEventArgs e) {
			_pane.ApplicationMenu.SetCurrentPanel("OrientationPanel");
			OrientationPanelButtonsState();
		}

		private void GoToSetOffsetPanel(object sender, MultiChangedEventArgs e) {
			// The panel is selected outside the try, so it changes even when creating or pushing
			// the view fails.
			_pane.ApplicationMenu.SetCurrentPanel("SetOffsetPanel");
			
			try {
				_View = new AppView("SetOffsetView");
				_View.InteractionHandler = new RadarOffsetIH();
				_ViewHandler.Push(_View);
				SharedModuleManager.UIModeHandler.SetPaneModeAndNotify();
				
				//Temporary override of Radar unit default frame (Stabilised). 
				if (_TMng.MotionMode == MotionEnum.Sea_Stabilised) {
					// Only Sea_Stabilised is replaced, with True_Stabilised; every other motion
					// mode is left as it was.
					_TMng.MotionMode			= MotionEnum.True_Stabilised;
				}
			} catch (Exception e1) {
				// publish the exception
				Torrimex.Toolkit.ExceptionManagement.ExceptionManager.Publish(e1);
			}
		}

		#endregion


		#region Aquire Target Panel

		private void GoToAcquireTargetPanel(object sender, MultiChangedEventArgs e) {
			_pane.ApplicationMenu.SetCurrentPanel("AcquireTargetPanel");
			
			try {
				// The new handler gets the target type from _TMng only after it has been pushed.
				// The cast back to RadarAcquireTargetIH holds because the handler was assigned
				// just above.
				_View = new AppView("AcquireTargetView");
				_View.InteractionHandler = new RadarAcquireTargetIH();
				_ViewHandler.Push(_View);
				((RadarAcquireTargetIH)_View.InteractionHandler).SetAquiredTargetType(_TMng.TargetType);
				SharedModuleManager.UIModeHandler.SetPaneModeAndNotify();
			} catch (Exception e1) {
				// publish the exception
				Torrimex.Toolkit.ExceptionManagement.ExceptionManager.Publish(e1);
			}
		}

		#endregion

		#region Show Target Data Panel

		private void GoToMonitorTargetsPanel(object sender, MultiChangedEventArgs e) {
			// Shares MARPAPanel and the history sync with GoToMARPA, so both entry points leave
			// the panel in the same state.
			_pane.ApplicationMenu.SetCurrentPanel("MARPAPanel");
			this.UpdateMARPAHistoryButtons();
		}
		#endregion

		#region Cancel MARPA Target Panel

		// navigate to CancelMARPATargetPanel and show target deletion panel in cartesian pane
		private void GoToCancelMARPATargetPanel(object sender, MultiChangedEventArgs e) {
			_pane.ApplicationMenu.SetCurrentPanel("CancelMARPATargetPanel");
			
			try {
				_View = new AppView("TargetDeleteDataView");
				_View.InteractionHandler = new RadarDeleteTargetIH();
				_ViewHandler.Push(_View);
			} catch (Exception e1) {
				// publish the exception
				Torrimex.Toolkit.ExceptionManagement.ExceptionManager.Publish(e1);
			}
		}

		/// <summary>
		/// Maps the ShowCPA flag to the On or Off child of the CPA graphic button, and skips the
		/// update when the button is not found.
		/// </summary>
		private void UpdateMARPACPAButtons() {
			MultiButton button = this._pane.ApplicationMenu.GetButton("ShowMARPADataPanel", "btnShowCPAGraphic");
			if (null != button) {
				this.UpdateButtonSelectedChild(button, this._TMng.ShowCPA ? "On" : "Off");
			}
		}

		/// <summary>
		/// The history toggle exists in MARPAOptionsPanel and in MARPAPanel. Both copies are set
		/// from the same ShowTargetHistory flag, so they agree whichever panel changed it.
		/// </summary>
		private void UpdateMARPAHistoryButtons() {
			MultiButton button = this._pane.ApplicationMenu.GetButton("MARPAOptionsPanel", "btnShowTargetHistory");
			if (null != button) {
				this.UpdateButtonSelectedChild(button, this._TMng.ShowTargetHistory ? "On" : "Off");
			}

			button = this._pane.ApplicationMenu.GetButton("MARPAPanel", "btnShowTargetHistory");
			if (null != button) {
				this.UpdateButtonSelectedChild(button, this._TMng.ShowTargetHistory ? "On" : "Off");
			}
		}

		private void GoToShowMARPADataPanel(object sender, MultiChangedEventArgs e) {
			try {
				_pane.ApplicationMenu.SetCurrentPanel("ShowMARPADataPanel");
				_View = new AppView("TargetDataView");
				_View.InteractionHandler = new RadarTargetDataIH();
				_ViewHandler.Push(_View);
				this.UpdateMARPACPAButtons();
			} catch (Exception e1) {
				// publish the exception
				Torrimex.Toolkit.ExceptionManagement.ExceptionManager.Publish(e1);
			}
		}
		
		// Delegate for Cancel MARPA Target Menu to display the dialog of target list
		private void ShowMARPAListDialog(object sender, MultiChangedEventArgs e) {
			// The dialog is opened first and then filled by SetUpCancelMARPATargetsData.
			this._pane.OpenDialog("_dialogCancelMARPATargets");
			this.SetUpCancelMARPATargetsData();
		}
		#endregion

		#region MARPA Options Panel
		private void GoToMARPAOptionsPanel(object sender, MultiChangedEventArgs e) {
			_pane.ApplicationMenu.SetCurrentPanel("MARPAOptionsPanel");
			this.InitMARPAOptionsButtons();
			this.UpdateMARPAHistoryButtons();
		}
		#endregion

		#region Waypoints Routes panel
		private void GoToWayPointsRoutesPanel(object sender, MultiChangedEventArgs e) {
			_pane.ApplicationMenu.SetCurrentPanel("WaypointsRoutesPanel");
		}
		#endregion


		/// <summary>
		/// Callback for the plain Ok/Cancel shutdown prompt: only a confirmed response turns the
		/// radar off.
		/// </summary>
		private void ConfirmationToSwitchRadarOff(object sender, NavMessageResponseEventArgs e) {
			if (e.Confirmed) SharedModuleManager.RadarHandler.Status = RadarStatusEnum.Off;
		}
		/// <summary>
		/// Callback for the multi-client prompt. The response text is compared with the translated
		/// label, so it must match the button text that TrySwitchRadar passes to ShowMessage.
		/// </summary>
		private void SwitchRadarOff(object sender, NavMessageResponseEventArgs e) {
			if (e.Response.Equals(LT.Get("Turn off")))
				SharedModuleManager.RadarHandler.Status = RadarStatusEnum.Off;
		}

		private void SwitchRadarToStandBy(object sender, NavMessageResponseEventArgs e) {
			if (e.Response.Equals(LT.Get("StandBy")))
				SharedModuleManager.RadarHandler.Status = RadarStatusEnum.StandBy;
		}

		/// <summary>
		/// Acts only while _RequestToMultyClientsManager is set and only for RadarSpokeHandler. The
		/// flag is cleared before anything else, so a second callback for the same request is
		/// ignored. When responce is true, other radar clients were reported and the user is asked
		/// to confirm. Otherwise the open dialog is closed and the request is applied at once:
		/// "Radar to standby" sets StandBy, and any other request sets Off.
		/// </summary>
		public void TrySwitchRadar(Type type, bool responce, bool timeout, string request) {
			if (!_RequestToMultyClientsManager || type != typeof(RadarSpokeHandler)) return;

			_RequestToMultyClientsManager = false;

			if (responce) {
				if (request.Equals("Radar to standby"))
					_pane.ShowMessage(LT.Get("Radar to standby"),
						LT.Get("Radar Clients Are Detected"),
						LT.Get("StandBy"),
						LT.Get("Keep|Transmitting"),
						new NavMessageResponseDelegate(SwitchRadarToStandBy));
				else
					_pane.ShowMessage(LT.Get("Radar to off"),
						LT.Get("Radar Clients Are Detected"),
						LT.Get("Turn off"),
						LT.Get("Cancel"),
						new NavMessageResponseDelegate(SwitchRadarOff));
			} else {
				_pane.CloseDialog();

				if (request.Equals("Radar to standby")) {
					SharedModuleManager.RadarHandler.Status = RadarStatusEnum.StandBy;
				}
				else {
					SharedModuleManager.RadarHandler.Status = RadarStatusEnum.Off;
				}
			}
		}

		private void DoRadarOnOff(object sender, MultiChangedEventArgs e) {
			// DomainData names the selected state. StandBy and Transmit take effect at once, but
			// Off only opens a confirmation; the status then changes in
			// ConfirmationToSwitchRadarOff.
			MultiButton button = _pane.ApplicationMenu.GetButton("MainPanel", "btnRadarOnOff");
			
			RadarHandler rh = SharedModuleManager.RadarHandler;

			switch (e.EventTemplate.DomainData) {
				case "Off":
					this._pane.ShowMessage(LT.Get("RadarToOff"),
						LT.Get("Shut Down The Radar"),
						LT.Get("Ok"),
						LT.Get("Cancel"),
						new NavMessageResponseDelegate(ConfirmationToSwitchRadarOff));
					break;

				case "StandBy":
					rh.Status = RadarStatusEnum.StandBy;
					break;

				case "Transmit":
					rh.Status = RadarStatusEnum.Transmit;
					break;
			}
			
			// The button is set from rh.Status rather than from the selection. An Off choice that
			// is not yet confirmed therefore leaves the button showing the status actually in
			// force, such as Transmit.
			button.SetValue(Enum.GetName(typeof(RadarStatusEnum), rh.Status));
		}

		private void DoExpandTarget(object sender, MultiChangedEventArgs e) {
			// Sets the radar handler's byte and _TMng's flag together so the two agree. An
			// unrecognised value changes neither, but the button selection is still updated.
			switch (e.EventTemplate.DomainData) { 
				case "Off":
					SharedModuleManager.RadarHandler.TargetExpansion = (byte)TargetExpansionEnum.Off;
					_TMng.TargetExpansion = false;
					break;

				case "On":
					SharedModuleManager.RadarHandler.TargetExpansion = (byte)TargetExpansionEnum.On;
					_TMng.TargetExpansion = true;
					break;
			}
			
			UpdateButtonSelectedChild(sender, e.EventTemplate.DomainData);
		}

		private void DoTargetTrails(object sender, MultiChangedEventArgs e) {			
			MultiButton btnClearTrails = 
				_pane.ApplicationMenu.GetButton(
				"btnClearTrails");

			bool disableClearTrails = false;

			// Each duration turns trails on if they were off and stores the length in seconds, so
			// "3 Minutes" gives 180 and "1 Minute" gives 60. "Off" and any unrecognised value turn
			// trails off.
			switch (e.EventTemplate.DomainData) {
				case "Indefinite":
					if (!_TMng.EnableTargetTrail) _TMng.EnableTargetTrail = true;
					_TMng.TargetTrailValue = 86400;//24 hours
					break;

				case "30 Seconds":
					if (!_TMng.EnableTargetTrail) _TMng.EnableTargetTrail = true;
					_TMng.TargetTrailValue = 30;
					break;

				case "15 Seconds":
					if (!_TMng.EnableTargetTrail) _TMng.EnableTargetTrail = true;
					_TMng.TargetTrailValue = 15;
					break;

				case "3 Minutes":
					if (!_TMng.EnableTargetTrail) _TMng.EnableTargetTrail = true;
					_TMng.TargetTrailValue = 180;
					break;

				case "1 Minute":
					if (!_TMng.EnableTargetTrail) _TMng.EnableTargetTrail = true;
					_TMng.TargetTrailValue = 60;
					break;

				case "Off":
				default:
					_TMng.EnableTargetTrail = false;
					disableClearTrails = true;
					break;
			}

			// Clear Trails is greyed out whenever trails are off and re-enabled by any duration
			// choice.
			if (disableClearTrails)
			{
				btnClearTrails.State = ButtonState.Disabled;
			}
			else
			{
				btnClearTrails.State = ButtonState.Normal;
			}

			UpdateButtonSelectedChild(sender, e.EventTemplate.DomainData);
		}

		private void DoClearTrails(object sender, MultiChangedEventArgs e) {_TMng.ClearTrails();}

		private void DoInterferenceRejection(object sender, MultiChangedEventArgs e) {
			// Unrecognised values leave IR unchanged, but the button selection is still updated.
			switch (e.EventTemplate.DomainData) {
				case "Off":
					SharedModuleManager.RadarHandler.IR = (byte)IREnum.Off;
					break;

				case "Low":
					SharedModuleManager.RadarHandler.IR = (byte)IREnum.Low;
					break;

				case "Medium":
					SharedModuleManager.RadarHandler.IR = (byte)IREnum.Medium;
					break;

				case "High":
					SharedModuleManager.RadarHandler.IR = (byte)IREnum.High;
					break;
			}
			
			UpdateButtonSelectedChild(sender, e.EventTemplate.DomainData);
		}

		private void DoPalette(object sender, MultiChangedEventArgs e) {
			// Palette labels use '|' where the enum names use '_', so a label like A|B parses as
			// A_B. A label with no matching member makes Enum.Parse throw.
			_TMng.SpokePalette = (RadarPaletteEnum) Enum.Parse(typeof(RadarPaletteEnum), e.EventTemplate.DomainData.Replace("|","_"));
			
			UpdateButtonSelectedChild(sender, e.EventTemplate.DomainData);
		}

		private void DoRangeRings(object sender, MultiChangedEventArgs e) {
			switch (e.EventTemplate.DomainData) {
				case "On":
					_TMng.RingsOn = true;
					break;

				case "Off":
					_TMng.RingsOn = false;
					break;
			}
			
			UpdateButtonSelectedChild(sender, e.EventTemplate.DomainData);
		}

		private void DoEBLReference(object sender, MultiChangedEventArgs e) {
			// "North" selects True_Motion and "Relative" selects Relative_Motion. Any other value
			// keeps the current reference.
			switch (e.EventTemplate.DomainData) {
				case "Relative":
					_TMng.EBLRef = EBLReferenceEnum.Relative_Motion;
					break;

				case "North":
					_TMng.EBLRef = EBLReferenceEnum.True_Motion;
					break;
			}
			
			UpdateButtonSelectedChild(sender, e.EventTemplate.DomainData);
		}

		private void DoHeadingMarkerHide(object sender, EventArgs e) {			
			_TMng.HeadingOn = false;
		}

		/// <summary>
		/// Disables the restore button and starts the timer; the heading marker reappears in the
		/// tick handler, not here.
		/// </summary>
		private void DoHeadingMarkerRestore(object sender, MultiChangedEventArgs e) {
			((MultiButton)sender).State = ButtonState.Disabled;
			this.headingMarkerRestoreTimer.Start();
		}

		private void headingMarkerRestoreTimer_Tick(object sender, EventArgs e) {

			// Stopping first makes the timer fire once per restore request. The null checks let
			// the tick finish when the button is not found or _TMng is null.
			this.headingMarkerRestoreTimer.Stop();
			
			MultiButton button = this._pane.ApplicationMenu.GetButton("RangeBearingPanel", "btnHideHeadingMarker");
			if (null != button) {
				button.State = ButtonState.Normal;
			}

			if (null != this._TMng) this._TMng.HeadingOn = true;
		}

		private void DoNorthIndicator(object sender, MultiChangedEventArgs e) {
			switch (e.EventTemplate.DomainData) {
				case "On":
					_TMng.NorthIndicatorOn = true;
					break;

				case "Off":
					_TMng.NorthIndicatorOn = false;
					break;
			}
			
			UpdateButtonSelectedChild(sender, e.EventTemplate.DomainData);
		}

		/// <summary>
		/// The data button is enabled only while VRM/EBL 1 is on. EnableVRMEBLButton1 and the
		/// range/bearing setup then run against the new state.
		/// </summary>
		private void DoShowVRMEBL1(object sender, MultiChangedEventArgs e) {

			MultiButton btn = this._pane.ApplicationMenu.GetButton("btnVRMEBL1Data");

			switch (e.EventTemplate.DomainData) {
				case "On":
					btn.State = ButtonState.Normal;
					_TMng.EBLVRM1On = true;
					break;

				case "Off":
					btn.State = ButtonState.Disabled;
					_TMng.EBLVRM1On = false;
					break;
			}

			UpdateButtonSelectedChild(sender, e.EventTemplate.DomainData);
			EnableVRMEBLButton1();
			
			this.SetUpRangeBearing1Buttons();
		}

		private void DoVRMEBL1Data(object sender, MultiChangedEventArgs e) {
			switch (e.EventTemplate.DomainData) {
				case "On":
					_TMng.EBLVRM1DetailsOn = true;
					break;

				case "Off":
					_TMng.EBLVRM1DetailsOn = false;
					break;
			}
			
			UpdateButtonSelectedChild(sender, e.EventTemplate.DomainData);
		}

		#region Range Bearing
		/// <summary>
		/// number 0 configures _VRM1, and any other value configures _VRM2.
		/// </summary>
		private void InitializeVRM(int number) {
			MultiButton button;
			int range = Convert.ToInt32(SharedModuleManager.RadarHandler.Range);
			// The step fraction is half a percent of the radar range, rounded by Convert.ToInt32
			// with ties to even. A range of 3000 gives 15, while a range of 100 gives 0.5, which
			// rounds to 0.
			int fraction = Convert.ToInt32(0.005 * range);
			if (0 == number) {
				_VRM1.Limited = true;
				_VRM1.Max = int.MaxValue;// For stage 2, no limit is specified
				_VRM1.Min = 0;
				_VRM1.Fraction = fraction;
				// Both branches take their preserved value from the same GetVRM call, so the
				// result depends on which VRM _TMng currently holds.
				_VRM1.PreservedValue = _TMng.GetVRM();
                button = _pane.ApplicationMenu.GetButton("VRMEBL1Panel", "btnAdjustVRM1");
				if ((null == button) || (null == _VRM1)) return;
				// The button shows the stored distance in metres, formatted through
				// NauticalFormatProvider with the format DistFmt picks for that distance.
				button.UpDownValue = string.Format(NauticalFormatProvider.Instance, NauticalFormatProvider.DistFmt(_TMng.VRM1DistanceInM), _TMng.VRM1DistanceInM);
			}
			else {
				_VRM2.Limited = true;
				_VRM2.Max = int.MaxValue;// For stage 2, no limit is specified
				_VRM2.Min = 0;
				_VRM2.Fraction = fraction;
				_VRM2.PreservedValue = _TMng.GetVRM();
                button = _pane.ApplicationMenu.GetButton("VRMEBL2Panel", "btnAdjustVRM2");
				if ((null == button) || (null == _VRM1)) return;
				button.UpDownValue = string.Format(NauticalFormatProvider.Instance, NauticalFormatProvider.DistFmt(_TMng.VRM2DistanceInM), _TMng.VRM2DistanceInM);
			}
		}

		/// <summary>
		/// Refreshes the adjust button from the live _VRM1 value in the same format InitializeVRM
		/// uses, and returns without change when the button or the control is null.
		/// </summary>
		private void SetVRM1Button() {
            MultiButton button = _pane.ApplicationMenu.GetButton("VRMEBL1Panel", "btnAdjustVRM1");
			
			if ((null == button) || (null == _VRM1)) return;
			
			button.UpDownValue = string.Format(NauticalFormatProvider.Instance, NauticalFormatProvider.DistFmt(_VRM1.Value), _VRM1.Value);
		}

		/// <summary>
		/// Mirrors SetVRM1Button for the second VRM, reading _VRM2.Value and the button in
		/// VRMEBL2Panel.
		/// </summary>
		private void SetVRM2Button() {
            MultiButton button = _pane.ApplicationMenu.GetButton("VRMEBL2Panel", "btnAdjustVRM2");
			
			if ((null == button) || (null == _VRM2)) return;

			button.UpDownValue = string.Format(NauticalFormatProvider.Instance, NauticalFormatProvider.DistFmt(_VRM2.Value), _VRM2.Value);
		}
		#endregion
	}
}
