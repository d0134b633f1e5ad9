/*
 * Connects the radar menu and dialogs to the shared radar target handler and the target manager
 * `_TMng`. Slider handlers for the MARPA safe distance and safe time convert the displayed value
 * to meters or seconds and write it to `SharedModuleManager.RadarTargetHandler`. A whole-minute
 * snapshot in `_OldSafeTimeInMin` lets a cancelled or closed slider restore the earlier time.
 * Status and setting callbacks (radar status, orientation, motion, safe zone, expansion,
 * interference rejection) move menu buttons to match state that changed elsewhere. A grid dialog
 * lists MARPA targets for cancelling; its rows are updated from other threads by marshalling onto
 * the dialog's thread. Context-menu actions read the canvas marker position, act on it through
 * `_TMng`, clear the marker and leave the context panel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UI;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Applications.Common;
using System.Collections;
using Torrimex.Obdatra.EventMediator; // Radar, Waypoint, Route events
using Torrimex.Obdatra.Common.JPL; // IEBLService, IVRMService interface.
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Obdatra.RadarServer;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.CommandQueue;
using Torrimex.Obdatra.RadarCommands;
using Torrimex.Obdatra.OfflineHandling;
using ButtonState = Torrimex.Obdatra.Common.UI.ButtonState;

namespace Torrimex.Obdatra.Applications.Radar
{
    public sealed partial class RadarController : ControllerBase
    {
        #region Menu Delegate implementation

        /// <summary>
        /// Acts only while `SliderStillActive(e)` accepts the event, and returns early if the
        /// safe-distance button cannot be found. The slider value is read in the current display
        /// unit of the "DistanceLarge" unit info and converted to meters. Example: 0.5 with unit
        /// NauticalMiles gives 0.5 NM = 926 m, which becomes the danger zone.
        /// </summary>
        private void DoSafeDistanceChangedUp(object sender, ValueChangedEventArgs e)
        {
            if (SliderStillActive(e))
            {
                MultiButton btn = _pane.ApplicationMenu.GetButton("MARPAOptionsPanel", "btnSafeDistance");
                if (btn == null) return;

                Distance d;
                // Any unit name other than the three listed, including an unknown one, is treated
                // as nautical miles.
                switch (NauticalFormatProvider.Instance.GetUnitInfo("DistanceLarge").CurrentDisplayUnit)
                {
                    case "NauticalMiles":
                        d = Distance.NM(Convert.ToDouble(e.NewValue));
                        break;
                    case "Miles":
                        d = Distance.SM(Convert.ToDouble(e.NewValue));
                        break;
                    case "Kilometers":
                        d = Distance.KM(Convert.ToDouble(e.NewValue));
                        break;
                    default:
                        d = Distance.NM(Convert.ToDouble(e.NewValue));
                        break;
                }

                // `Convert.ToInt32` rounds to the nearest whole meter, with midpoints going to the
                // even number, rather than truncating.
                SharedModuleManager.RadarTargetHandler.DangerZoneInM = Convert.ToInt32(d.InMeters);
            }
        }

        /// <summary>
        /// Closing the time slider puts back the snapshot taken when it opened, converted from
        /// minutes to seconds. For example, 6 minutes becomes 360 s.
        /// </summary>
        private void DoSafeTimeClose(object sender, EventArgs e)
        {
            SharedModuleManager.RadarTargetHandler.DangerZoneInSec = Convert.ToInt32(TimeSpan.FromMinutes(_OldSafeTimeInMin).TotalSeconds);
        }

        /// <summary>
        /// Opening the time slider starts the slider session, then records the current danger time
        /// as whole minutes so that cancel or close can restore it. It also loads the exact minutes
        /// into the button.
        /// </summary>
        private void DoTimeToSafeDistanceOpen(object sender, EventArgs e)
        {
            StartSlider();
            TimeSpan ts = TimeSpan.FromSeconds(SharedModuleManager.RadarTargetHandler.DangerZoneInSec);
            // The cast truncates, so 390 s (6.5 min) is stored as 6 while the slider still shows
            // 6.5.
            _OldSafeTimeInMin = (Int32)ts.TotalMinutes;
            MultiButton btn = sender as MultiButton;

            // By this point the slider session has started and the snapshot is stored, even when
            // the sender is not a MultiButton.
            if (null == btn) return;

            btn.SliderValue = (float)ts.TotalMinutes;
            // The button text and the domain data get the same string, for example "6.5" followed
            // by the slider's small-tick suffix.
            btn.AdditionalButtonText = btn.DomainData = string.Format("{0} {1}", btn.SliderValue, btn.SliderSmallTickSuffix);
        }

        /// <summary>
        /// Cancel restores from the whole-minute snapshot, so a time that was not a whole number of
        /// minutes at open comes back rounded down. For example, 390 s becomes 360 s.
        /// </summary>
        private void DoTimeToSafeDistanceCancelClick(object sender, EventArgs e)
        {
            CancelSlider();
            TimeSpan ts = TimeSpan.FromMinutes(_OldSafeTimeInMin);
            SharedModuleManager.RadarTargetHandler.DangerZoneInSec = (Int32)ts.TotalSeconds;
        }

        /// <summary>
        /// The committed value is read from the button found by panel and name, not from the
        /// sender. The snapshot is updated here so that a later close or cancel keeps this value
        /// instead of the one from before.
        /// </summary>
        private void DoTimeToSafeDistanceOKClick(object sender, EventArgs e)
        {
            MultiButton btn = _pane.ApplicationMenu.GetButton("MARPAOptionsPanel", "btnTimeToSafeDistance");
            if (btn == null) return;

            TimeSpan ts = TimeSpan.FromMinutes(btn.SliderValue);
            // `Convert.ToInt32` rounds midpoints to even, so a slider value of 6.5 stores 6 and
            // 7.5 stores 8, while the seconds below keep the exact 390 or 450.
            _OldSafeTimeInMin = Convert.ToInt32(ts.TotalMinutes);
            SharedModuleManager.RadarTargetHandler.DangerZoneInSec = Convert.ToInt32(ts.TotalSeconds);
        }

        /// <summary>
        /// Live update while the slider is active. The `(Int32)` cast truncates fractional seconds
        /// instead of rounding them.
        /// </summary>
        private void DoTimeToSafeDistance(object sender, ValueChangedEventArgs e)
        {
            if (SliderStillActive(e))
            {
                TimeSpan ts = TimeSpan.FromMinutes(e.NewValue);
                SharedModuleManager.RadarTargetHandler.DangerZoneInSec = (Int32)ts.TotalSeconds;
            }
        }

        /// <summary>
        /// Same live update as `DoTimeToSafeDistance`, with two differences: the button must exist,
        /// and seconds are rounded with `Convert.ToInt32` rather than truncated.
        /// </summary>
        private void DoSafeTimeChangedUp(object sender, ValueChangedEventArgs e)
        {
            if (SliderStillActive(e))
            {
                MultiButton btn = _pane.ApplicationMenu.GetButton("MARPAOptionsPanel", "btnTimeToSafeDistance");
                if (btn == null) return;

                TimeSpan ts = TimeSpan.FromMinutes(e.NewValue);
                SharedModuleManager.RadarTargetHandler.DangerZoneInSec = Convert.ToInt32(ts.TotalSeconds);
            }
        }

        /// <summary>
        /// Only "On" and "Off" change the flag. Any other domain data leaves the safe ring as it
        /// was, but that value is still passed to the button below.
        /// </summary>
        private void DoShowSafeRing(object sender, MultiChangedEventArgs e)
        {
            switch (e.EventTemplate.DomainData)
            {
                case "On":
                    _TMng.ShowSafeRing = true;
                    break;
                case "Off":
                    _TMng.ShowSafeRing = false;
                    break;
            }
            UpdateButtonSelectedChild(sender, e.EventTemplate.DomainData);
        }

        /// <summary>
        /// Same On/Off mapping as the safe ring handler, applied to the target history display
        /// flag.
        /// </summary>
        private void DoShowTargetHistory2(object sender, MultiChangedEventArgs e)
        {
            switch (e.EventTemplate.DomainData)
            {
                case "On":
                    _TMng.ShowTargetHistory = true;
                    break;
                case "Off":
                    _TMng.ShowTargetHistory = false;
                    break;
            }
            UpdateButtonSelectedChild(sender, e.EventTemplate.DomainData);
        }

        #region WaypointsRouteMenu

        /// <summary>
        /// For a MultiButton sender with "On" or "Off", the button's domain data and selected child
        /// are set and the display is switched. Any other value, or a sender that is not a
        /// MultiButton, skips all of that. `UpdateButtonSelectedChild` is still called in every
        /// case.
        /// </summary>
        private void DoShowActiveWaypoint(object sender, MultiChangedEventArgs e)
        {
            MultiButton btn = sender as MultiButton;

            // Just accept whatever is selected on btnShowActiveWaypoint
            if (btn != null)
            {
                switch (e.EventTemplate.DomainData)
                {
                    case "On":
                        btn.DomainData = e.EventTemplate.DomainData;
                        SetButtonCurrentChild(btn, "On");
                        DisplayActiveWaypoint(true);
                        break;
                    case "Off":
                        btn.DomainData = e.EventTemplate.DomainData;
                        SetButtonCurrentChild(btn, "Off");
                        DisplayActiveWaypoint(false);
                        break;
                    default:
                        break;
                }
            }
            UpdateButtonSelectedChild(sender, e.EventTemplate.DomainData);
        }

        /// <summary>
        /// Same On/Off pattern as `DoShowActiveWaypoint`, driving `DisplayActiveRoute`.
        /// </summary>
        private void DoShowActiveRoute(object sender, MultiChangedEventArgs e)
        {
            MultiButton btn = sender as MultiButton;

            // Just accept whatever is selected on btnShowActiveRoute
            if (btn != null)
            {
                switch (e.EventTemplate.DomainData)
                {
                    case "On":
                        btn.DomainData = e.EventTemplate.DomainData;
                        SetButtonCurrentChild(btn, "On");
                        DisplayActiveRoute(true);
                        break;
                    case "Off":
                        btn.DomainData = e.EventTemplate.DomainData;
                        SetButtonCurrentChild(btn, "Off");
                        DisplayActiveRoute(false);
                        break;
                    default:
                        break;
                }
            }
            UpdateButtonSelectedChild(sender, e.EventTemplate.DomainData);
        }


        /// <summary>
        /// Same On/Off pattern as `DoShowActiveWaypoint`, driving `DisplayDetails`.
        /// </summary>
        private void DoShowWaypointsRoutesDetails(object sender, MultiChangedEventArgs e)
        {
            MultiButton btn = sender as MultiButton;

            // Just accept whatever is selected on btnShowWaypointsRoutesDetails
            if (btn != null)
            {
                switch (e.EventTemplate.DomainData)
                {
                    case "On":
                        btn.DomainData = e.EventTemplate.DomainData;
                        SetButtonCurrentChild(btn, "On");
                        DisplayDetails(true);
                        break;
                    case "Off":
                        btn.DomainData = e.EventTemplate.DomainData;
                        SetButtonCurrentChild(btn, "Off");
                        DisplayDetails(false);
                        break;
                    default:
                        break;
                }
            }
            UpdateButtonSelectedChild(sender, e.EventTemplate.DomainData);
        }

        #endregion WaypointsRouteMenu

        /// <summary>
        /// Linear search for the first child whose DomainData equals `data` with ordinal string
        /// equality. If the children list is null or no child matches, the current index is left
        /// unchanged. The child count is read once before the loop.
        /// </summary>
        private void SetButtonCurrentChild(MultiButton btn, string data)
        {
            if (btn.GetChildren() != null)
                for (int i = btn.GetChildren().Count, j = 0; j < i; j++)
                    if (btn.GetChildAtIndex(j).DomainData == data)
                    {
                        btn.CurrentSelectedChildIndex = j;
                        break;
                    }
        }

        /// <summary>
        /// Any exception thrown by `SetValue` is swallowed without being published. A sender that
        /// is not a MultiButton is ignored.
        /// </summary>
        private void UpdateButtonSelectedChild(object sender, String key)
        {
            try
            {
                MultiButton btn = sender as MultiButton;
                if (btn != null)
                    btn.SetValue(key);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only visible buttons are updated. A missing or hidden button keeps whatever value it
        /// had.
        /// </summary>
        private void SetButtonState(string ButtonName, string state)
        {
            MultiButton btn = _pane.ApplicationMenu.GetButton(ButtonName);
            if (btn != null)
            {
                if (btn.Visible)
                {
                    UpdateButtonSelectedChild(btn, state);
                }
            }
        }

        /// <summary>
        /// Same as the overload above, but the button is looked up within the named panel.
        /// </summary>
        private void SetButtonState(string panelName, string ButtonName, string state)
        {
            MultiButton btn = _pane.ApplicationMenu.GetButton(panelName, ButtonName);
            if (btn != null)
            {
                if (btn.Visible)
                {
                    UpdateButtonSelectedChild(btn, state);
                }
            }
        }

        /// <summary>
        /// Brings the active-waypoint button in line with a state set elsewhere, for example by
        /// `DoPlaceWaypoint`. Text and domain data receive the translated word, while the child is
        /// chosen by the untranslated "On" or "Off".
        /// </summary>
        private void DisplayActiveWaypointChanged(bool onoff)
        {
            MultiButton btn = _pane.ApplicationMenu.GetButton("WaypointsRoutesPanel", "btnShowActiveWaypoint");
            if (btn != null)
            {
                string str = onoff ? "On" : "Off";
                btn.AdditionalButtonText = LT.Get(str);
                btn.DomainData = btn.AdditionalButtonText;
                SetButtonCurrentChild(btn, str);
            }
        }

        /// <summary>
        /// Same syncing as `DisplayActiveWaypointChanged`, for the active-route button.
        /// </summary>
        private void DisplayActiveRouteChanged(bool onoff)
        {
            MultiButton btn = _pane.ApplicationMenu.GetButton("WaypointsRoutesPanel", "btnShowActiveRoute");
            if (btn != null)
            {
                string str = onoff ? "On" : "Off";
                btn.AdditionalButtonText = LT.Get(str);
                btn.DomainData = btn.AdditionalButtonText;
                SetButtonCurrentChild(btn, str);
            }
        }

        /// <summary>
        /// Same syncing as `DisplayActiveWaypointChanged`, for the waypoints and routes details
        /// button.
        /// </summary>
        private void DisplayWRDetailsChanged(bool onoff)
        {
            MultiButton btn = _pane.ApplicationMenu.GetButton("WaypointsRoutesPanel", "btnShowWaypointsRoutesDetails");
            if (btn != null)
            {
                string str = onoff ? "On" : "Off";
                btn.AdditionalButtonText = LT.Get(str);
                btn.DomainData = btn.AdditionalButtonText;
                SetButtonCurrentChild(btn, str);
            }
        }


        /// <summary>
        /// Called with each new radar status. Any exception is published rather than thrown to the
        /// caller.
        /// </summary>
        public void StatusChanged(RadarStatusEnum status)
        {
            try
            {
                MultiButton btnOnOff = _pane.ApplicationMenu.GetButton("MainPanel", "btnRadarOnOff");
                if (btnOnOff != null)
                {
                    // `Enum.GetName` gives the member name, for example "Tx", which is used as the
                    // button key and as the translation key.
                    string statusName = Enum.GetName(typeof(RadarStatusEnum), status);
                    // Tx, Unavailable and Warming go through `SetValue` so the button's selection
                    // follows the state. Every other status only changes the displayed text and
                    // the domain data.
                    if (status == RadarStatusEnum.Tx || status == RadarStatusEnum.Unavailable || status == RadarStatusEnum.Warming)
                    {
                        btnOnOff.SetValue(statusName);
                    }
                    else
                    {
                        btnOnOff.AdditionalButtonText = LT.Get(statusName);
                        btnOnOff.DomainData = statusName;
                    }
                }

                if (status != RadarStatusEnum.Tx)
                {
                    // if the radar is not transmitting return to main menu
                    _pane.ApplicationMenu.SetCurrentPanel("MainPanel");
                    // The main-menu buttons get `false` on every non-transmitting status and
                    // `true` (below) only for Tx.
                    SetStateForButtonsOnMainMenuPanel(false);
                    DoPopViewHandler();
                }
                else
                {
                    SetStateForButtonsOnMainMenuPanel(true);
                    SetDefaultView();
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
            }
        }

        /// <summary>
        /// If the first centre button is missing, this returns before turning off the second one.
        /// </summary>
        public void CenterMoveByKey(MoveEnum direction)
        {
            MultiButton btn;

            // clear both buttons so whichever button has been pressed will move EBL/VRM
            btn = _pane.ApplicationMenu.GetButton("FloatingEBL1Panel", "btnCentreEBL1");
            // The direction is not needed here. The method only turns the buttons off.
            if (btn == null) return;
            MultiButton.SetOff(btn);

            btn = _pane.ApplicationMenu.GetButton("FloatingEBL2Panel", "btnCentreEBL2");
            MultiButton.SetOff(btn);
        }

        /// <summary>
        /// Unlike `CenterMoveByKey`, there is no early return. Both lookups are passed to
        /// `MultiButton.SetOff` as found.
        /// </summary>
        public void CenterMoveByClick(GlobePoint pos)
        {
            MultiButton btn;

            // clear both buttons so whichever button has been pressed will move EBL/VRM
            btn = _pane.ApplicationMenu.GetButton("FloatingEBL1Panel", "btnCentreEBL1");
            MultiButton.SetOff(btn);

            btn = _pane.ApplicationMenu.GetButton("FloatingEBL2Panel", "btnCentreEBL2");
            MultiButton.SetOff(btn);
        }

        /// <summary>
        /// Only a value equal to `TargetExpansionEnum.On` selects "On". Every other integer selects
        /// "Off".
        /// </summary>
        public void TargetExpansionChanged(int val)
        {
            MultiButton btn = _pane.ApplicationMenu.GetButton("PresentationPanel", "btnExpandTarget");
            if (btn != null)
            {
                btn.SetValue(val == (int)TargetExpansionEnum.On ? "On" : "Off");
            }
        }

        /// <summary>
        /// `Enum.GetName` returns null for an integer that has no `IREnum` member, and that null is
        /// what reaches `SetValue`.
        /// </summary>
        public void IRChanged(int val)
        {
            MultiButton btn = _pane.ApplicationMenu.GetButton("PresentationPanel", "btnInterferenceRejection");
            if (btn != null)
            {
                btn.SetValue(Enum.GetName(typeof(IREnum), val));
            }
        }

        /// <summary>
        /// Runs on the dialog's thread, either directly or through `Invoke`. Grid errors are
        /// published and not rethrown.
        /// </summary>
        private void DirectUpdateTarget(string key, string[] data)
        {
            try
            {
                _dialogCancelMARPATargets.GridUpdateRow(key, data);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
            }
        }

        /// <summary>
        /// Thread counterpart of `DirectUpdateTarget` for deleting a row, with the same error
        /// publishing.
        /// </summary>
        private void DirectRemoveTarget(string key)
        {
            try
            {
                _dialogCancelMARPATargets.GridDeleteRow(key);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
            }
        }

        /// <summary>
        /// Updates a target's grid row from a raw byte record, which can arrive on a non-UI thread.
        /// Nothing happens until the dialog exists and has a non-zero window handle.
        /// </summary>
        public void UpdateTarget(byte[] data)
        {
            try
            {
                if (_dialogCancelMARPATargets == null) return;

                if (_dialogCancelMARPATargets.Handle == IntPtr.Zero) return;

                Target target = new Target(data);

                // The server ID in decimal is the row key, which is the same form
                // `RemoveTargetsEvent` uses to delete the row.
                string key = target.ServerID.ToString();

                char[] separator = new char[] { '|' };
                // The detail string depends on the current motion mode and vector reference. Its
                // '|'-separated fields become the row's cells in order.
                string[] str = target.DetailValuesToString(_TMng.MotionMode, _TMng.VectorRef).Split(separator);

                // `Invoke` runs the update on the dialog's thread and blocks the caller until it
                // completes.
                if (_dialogCancelMARPATargets.InvokeRequired)
                {
                    DelegateUpdateTargetData updateTargetDelegate = new DelegateUpdateTargetData(DirectUpdateTarget);
                    _dialogCancelMARPATargets.Invoke(updateTargetDelegate, key, str);
                }
                else
                {
                    DirectUpdateTarget(key, str);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
            }
        }

        /// <summary>
        /// Removes the row keyed by the decimal form of `id`, with the same dialog-existence checks
        /// and thread marshalling as `UpdateTarget`.
        /// </summary>
        public void RemoveTargetsEvent(int id)
        {
            try
            {
                if (_dialogCancelMARPATargets == null) return;

                if (_dialogCancelMARPATargets.Handle == IntPtr.Zero) return;

                string key = id.ToString();

                if (_dialogCancelMARPATargets.InvokeRequired)
                {
                    DelegateRemoveTargetData removeTargetDelegate = new DelegateRemoveTargetData(DirectRemoveTarget);
                    _dialogCancelMARPATargets.Invoke(removeTargetDelegate, key);
                }
                else
                {
                    DirectRemoveTarget(key);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
            }
        }

        /// <summary>
        /// `false` hides the CPA graphic button entirely rather than greying it out.
        /// </summary>
        public void EnableCPA(bool enable)
        {
            MultiButton cpaButton = this._pane.ApplicationMenu.GetButton("ShowMARPADataPanel", "btnShowCPAGraphic");
            if (cpaButton != null)
            {
                cpaButton.State = enable ? ButtonState.Normal : ButtonState.Hidden;
            }
        }

        /// <summary>
        /// Maps the manager's orientation to the untranslated key "CourseUp", "HeadUp" or "NorthUp"
        /// and selects it on the button. Any other orientation value leaves `orientationValue`
        /// null, so the button is not touched.
        /// </summary>
        public void SetOrientation()
        {
            MultiButton btnOrientation = this._pane.ApplicationMenu.GetButton("OrientationPanel", "btnOrientation");
            string orientationValue = null;
            switch (_TMng.Orientation)
            {
                case OrientationEnum.CourseUp:
                    LT.Get(orientationValue = "CourseUp");
                    break;
                case OrientationEnum.HeadUp:
                    LT.Get(orientationValue = "HeadUp");
                    break;
                case OrientationEnum.NorthUp:
                    LT.Get(orientationValue = "NorthUp");
                    break;
            }
            if (btnOrientation != null && orientationValue != null)
            {
                btnOrientation.SetValue(orientationValue);
            }
        }

        /// <summary>
        /// Re-applies the manager's current motion mode to the orientation panel buttons.
        /// </summary>
        public void SetMotion()
        {
            MotionModeChanged(_TMng.MotionMode);
        }

        /// <summary>
        /// Absolute mode shows the reset-position button and selects "True" on the motion button.
        /// Any other mode hides the reset button, shows the offset button and selects "Relative".
        /// The offset button's state is left unchanged in Absolute mode.
        /// </summary>
        private void MotionModeChanged(MotionEnum mode)
        {
            MultiButton btnResetTMPosition = this._pane.ApplicationMenu.GetButton("OrientationPanel", "btnResetTMPosition");
            MultiButton btnMotionMode = this._pane.ApplicationMenu.GetButton("OrientationPanel", "btnMotionMode");
            MultiButton btnGoToSetOffsetPanel = this._pane.ApplicationMenu.GetButton("OrientationPanel", "btnGoToSetOffsetPanel");
            if (mode == MotionEnum.Absolute)
            {
                if (btnResetTMPosition != null)
                {
                    btnResetTMPosition.State = ButtonState.Normal;
                }
                MultiButton.SetValue(btnMotionMode, "True");
            }
            else
            {
                if (btnResetTMPosition != null)
                {
                    btnResetTMPosition.State = ButtonState.Hidden;
                }
                if (btnGoToSetOffsetPanel != null)
                {
                    btnGoToSetOffsetPanel.State = ButtonState.Normal;
                }
                MultiButton.SetValue(btnMotionMode, "Relative");
            }
        }

        /// <summary>
        /// The radius is always stored in `_SafeDistance`. `ChangeSafeZoneValues` and the button
        /// text are updated only when the safe-distance button exists.
        /// </summary>
        public void SafeZoneDistanceChanged(Int32 radius)
        {
            _SafeDistance.Value = radius;
            MultiButton btn = _pane.ApplicationMenu.GetButton("MARPAOptionsPanel", "btnSafeDistance");
            if (btn != null)
            {
                ChangeSafeZoneValues(radius);
                // The value is formatted through the provider's DistanceLarge format with the
                // pattern `#0.##`: at least one integer digit, at most two decimals, plus a unit.
                string str = String.Format(NauticalFormatProvider.Instance, "{0:ns.DistanceLarge.+u[#0.##]}", radius);
                btn.UpDownValue = str;
                btn.SetValue(str);
            }
        }

        /// <summary>
        /// TimeToSafeDistance
        /// </summary>
        /// <param name="time">in sec</param>
        public void SafeZoneTimeChanged(Int32 time)
        {
            // `time` is in seconds and is shown in minutes, so 390 s displays as "6.5 min". The
            // literal "min" is used here rather than the slider's tick suffix.
            _SafeTime.Value = time;

            MultiButton btn = _pane.ApplicationMenu.GetButton("MARPAOptionsPanel", "btnTimeToSafeDistance");

            if (btn != null)
            {
                btn.SliderValue = (float)TimeSpan.FromSeconds(time).TotalMinutes;
                string str = string.Format("{0} min", btn.SliderValue);
                btn.UpDownValue = str;

                btn.SetValue(str);
            }
        }

        /// <summary>
        /// Builds the cancel-MARPA-targets grid dialog once and registers it with the pane. "Cancel
        /// selected" starts hidden until a row is selected.
        /// </summary>
        public override void SetUpDialogs(MenuController menuController)
        {
            _dialogCancelMARPATargets = new NavGridDialog("_dialogCancelMARPATargets");
            _dialogCancelMARPATargets.GridInitialise(8, 11);
            // The menu receives its handlers in the order returned by
            // `GetCancelMARPATargetsMenuDelegates`.
            _dialogCancelMARPATargets.DialogMenu = menuController.GetMenu(ApplicationDialogMenu.CommonGridT109Menu, GetCancelMARPATargetsMenuDelegates(), _dialogCancelMARPATargets.Key);
            _dialogCancelMARPATargets.DialogTitle = LT.Get("_dialogCancelMARPATargets");
            _dialogCancelMARPATargets.DialogMenu.GetButton("MainPanel", "btnCancelSelectedTarget").State = ButtonState.Hidden;

            // Eight headers, matching the first argument passed to `GridInitialise`.
            string[] strCols = new string[8];
            strCols[0] = LT.Get("ID");
            // Status, Range, Bearing, Speed and Course are upper-cased after translation, while
            // ID, CPA and TCPA keep their translated case.
            strCols[1] = LT.Get("Status").ToUpper();
            strCols[2] = LT.Get("Range").ToUpper();
            strCols[3] = LT.Get("Bearing").ToUpper();
            strCols[4] = LT.Get("Speed").ToUpper();
            strCols[5] = LT.Get("Course").ToUpper();
            strCols[6] = LT.Get("CPA");
            strCols[7] = LT.Get("TCPA");


            _dialogCancelMARPATargets.GridAddHeaderRow("row0", strCols);

            _pane.RegisterDialog(_dialogCancelMARPATargets);

            _dialogCancelMARPATargets.GridRowSelected += new GridRowClickedEventHandler(_dialogCancelMARPATargets_GridRowSelected);
        }

        /// <summary>
        /// The order of this list is the order handed to `GetMenu`: close, cancel all, cancel
        /// selected. Cancel selected is wrapped by the offline handler with the Target validation
        /// message.
        /// </summary>
        private ArrayList GetCancelMARPATargetsMenuDelegates()
        {
            var delegates = new ArrayList();
            delegates.Add(new MultiChangedEventHandler(PaneCloseDialog));
            delegates.Add(new MultiChangedEventHandler(DoDialogCancelAllTargets));
            delegates.Add(new OfflineHandlingMultiChangedEventHandler(DoDialogCancelSelectedTarget, ValidationMessage.Target).EventHandler);
            return delegates;
        }

        /// <summary>
        /// Sends one `RemoveTargetCommand` per selected row code and does not delete rows itself.
        /// With nothing selected, no command is sent and the button stays as it is. A row code that
        /// is not an integer string throws `FormatException` out of this handler.
        /// </summary>
        private void DoDialogCancelSelectedTarget(object sender, MultiChangedEventArgs e)
        {
            String[] sel = _dialogCancelMARPATargets.GridSelectedRowCodes();
            bool anyRemoveFailed = false;

            // if any of the comamnds to remove targets fails, the OfflineCommandHandler class will show the validation status.
            if (sel.Length > 0)
            {
                for (int i = 0; i < sel.Length; i++)
                {
                    Exception exp;
                    RadarServerFacade.TryExecuteCommand(new RemoveTargetCommand(Convert.ToInt32(sel[i])), out exp);

                    // The Remove Target Command fails and contain a validation message when the radar is disconnected, or the target id is invalid.
                    if (exp != null)
                    {
                        anyRemoveFailed = true;
                    }
                }
            }

            // A single failed removal among several is enough to hide "Cancel selected".
            if (anyRemoveFailed)
            {
                DisableCancelSelectedTargetButton();
            }
        }

        /// <summary>
        /// The button is hidden before cancelling all targets because no row can stay selected
        /// afterwards.
        /// </summary>
        private void DoDialogCancelAllTargets(object sender, MultiChangedEventArgs e)
        {
            DisableCancelSelectedTargetButton();
            DoCancelAllTargets(sender, e);
        }

        private void DisableCancelSelectedTargetButton()
        {
            _dialogCancelMARPATargets.DialogMenu.GetButton("MainPanel", "btnCancelSelectedTarget").State = ButtonState.Hidden;
        }

        /// <summary>
        /// An index of -1 means no row is selected, so the cancel button is hidden. Any other index
        /// shows it.
        /// </summary>
        private void _dialogCancelMARPATargets_GridRowSelected(object sender, GridRowSelectedEventArgs e)
        {
            if (_dialogCancelMARPATargets.GridCurrentSelectedRowIndex() == -1)
            {
                DisableCancelSelectedTargetButton();
            }
            else
            {
                _dialogCancelMARPATargets.DialogMenu.GetButton("MainPanel", "btnCancelSelectedTarget").State = ButtonState.Normal;
            }
        }

        /// <summary>
        /// Rebuilds the grid from the handler's current targets. The grid is cleared first, so a
        /// null dictionary leaves it empty. The cancel button is hidden because the old selection
        /// is gone.
        /// </summary>
        private void SetUpCancelMARPATargetsData()
        {
            char[] delimiters = new char[] { '|' };
            Dictionary<string, Target> targets = SharedModuleManager.RadarTargetHandler.GetTargets();
            _dialogCancelMARPATargets.GridDeleteAllRows();
            if (null != targets)
                foreach (string key in targets.Keys)
                    _dialogCancelMARPATargets.GridAddRow(key, targets[key].DetailValuesToString(_TMng.MotionMode, _TMng.VectorRef).Split(delimiters));
            DisableCancelSelectedTargetButton();
        }

        private void DoPlaceGuardZone(object sender, MultiChangedEventArgs e)
        {
            RadarPaneForm frm = _pane as RadarPaneForm;
            // Like the other context actions below, this does nothing and stays in the context
            // panel unless the pane is a `RadarPaneForm` with a canvas. The marker is cleared only
            // after the manager has used its position.
            if (frm != null && frm._Canvas != null)
            {
                GlobePoint gp = frm._Canvas.GetMarkerSymbolPosition();//gets u the current 'point' of the marker position bitmap
                _TMng.DoPlaceGuardZone(gp);
                frm._Canvas.ClearPositionMarker();
                ReturnFromContextMenu();
            }
        }

        private void DoPlaceGuardZone1(object sender, MultiChangedEventArgs e)
        {
            RadarPaneForm frm = _pane as RadarPaneForm;
            if (frm != null && frm._Canvas != null)
            {
                GlobePoint gp = frm._Canvas.GetMarkerSymbolPosition();//gets u the current 'point' of the marker position bitmap
                // `DoPlaceGuardZone1` and `DoPlaceGuardZone2` differ only in this second argument:
                // 0x0 here and 0x01 in the next method.
                _TMng.DoPlaceGuardZone(gp, 0x0);
                frm._Canvas.ClearPositionMarker();
                ReturnFromContextMenu();
            }
        }

        private void DoPlaceGuardZone2(object sender, MultiChangedEventArgs e)
        {
            RadarPaneForm frm = _pane as RadarPaneForm;
            if (frm != null && frm._Canvas != null)
            {
                GlobePoint gp = frm._Canvas.GetMarkerSymbolPosition();//gets u the current 'point' of the marker position bitmap
                _TMng.DoPlaceGuardZone(gp, 0x01);
                frm._Canvas.ClearPositionMarker();
                ReturnFromContextMenu();
            }
        }

        /// <summary>
        /// Acquires a target at the marker position, using the same guard and clean-up order as
        /// guard-zone placement.
        /// </summary>
        private void DoAcquireTarget(object sender, MultiChangedEventArgs e)
        {
            RadarPaneForm frm = _pane as RadarPaneForm;
            if (frm != null && frm._Canvas != null)
            {
                GlobePoint gp = frm._Canvas.GetMarkerSymbolPosition();//gets u the current 'point' of the marker position bitmap
                _TMng.DoAcquireTarget(gp);
                frm._Canvas.ClearPositionMarker();
                ReturnFromContextMenu();
            }
        }

        /// <summary>
        /// Besides placing the waypoint, this turns on the active-waypoint and details flags and
        /// syncs their menu buttons. The active-route flag is left unchanged.
        /// </summary>
        private void DoPlaceWaypoint(object sender, MultiChangedEventArgs e)
        {
            RadarPaneForm frm = _pane as RadarPaneForm;
            if (frm != null && frm._Canvas != null)
            {
                GlobePoint gp = frm._Canvas.GetMarkerSymbolPosition();//gets u the current 'point' of the marker position bitmap
                _TMng.DoPlaceWaypoint(gp);
                _TMng.ActiveWaypointOn = true;
                _TMng.ActiveRouteDetailsOn = true;
                DisplayActiveWaypointChanged(true);
                DisplayWRDetailsChanged(true);
                frm._Canvas.ClearPositionMarker();
                ReturnFromContextMenu();
            }
        }

        private void DoPlaceVRMEBL(object sender, MultiChangedEventArgs e)
        {
        }

        /// <summary>
        /// After placing VRM/EBL 0x0 at the marker, the display is refreshed with index 0 and the
        /// manager's current details flag, EBL angle, VRM distance and EBL reference.
        /// </summary>
        private void DoPlaceVRMEBL1(object sender, MultiChangedEventArgs e)
        {
            RadarPaneForm frm = _pane as RadarPaneForm;
            if (frm != null && frm._Canvas != null)
            {
                GlobePoint gp = frm._Canvas.GetMarkerSymbolPosition();//gets u the current 'point' of the marker position bitmap
                _TMng.DoPlaceVRMEBL(gp, 0x0);
                frm._Canvas.ClearPositionMarker();
                UpdateVRMEBL(0, true, _TMng.EBLVRM1DetailsOn, _TMng.EBL1AngleInDeg,_TMng.VRM1DistanceInM, _TMng.EBLRef);
                ReturnFromContextMenu();
            }
        }

        /// <summary>
        /// Counterpart for 0x01, refreshing index 1 with the second set of manager values.
        /// </summary>
        private void DoPlaceVRMEBL2(object sender, MultiChangedEventArgs e)
        {
            RadarPaneForm frm = _pane as RadarPaneForm;
            if (frm != null && frm._Canvas != null)
            {
                GlobePoint gp = frm._Canvas.GetMarkerSymbolPosition();//gets u the current 'point' of the marker position bitmap
                _TMng.DoPlaceVRMEBL(gp, 0x01);
                frm._Canvas.ClearPositionMarker();
                UpdateVRMEBL(1, true, _TMng.EBLVRM2DetailsOn, _TMng.EBL2AngleInDeg, _TMng.VRM2DistanceInM, _TMng.EBLRef);
                ReturnFromContextMenu();
            }
        }

        /// <summary>
        /// The check is a case-sensitive substring test, so any panel whose name contains "Context"
        /// counts as a context panel.
        /// </summary>
        public void ReturnFromContext()
        {
            if (_pane.ApplicationMenu.CurrentPanelName.Contains("Context"))
            {
                ReturnFromContextMenu();
            }
        }

        /// <summary>
        /// Opens the context panel at the marker when configured and sets the acquire button from
        /// MARPA support.
        /// </summary>
        public void GoToContextPanel()
        {
            //special handling for contest menu to behave like a map right click
            if (!_pane.ApplicationMenu.CurrentPanelName.Contains("Context"))
            {
                // Recorded only when arriving from a non-context panel, so a second call while
                // already in the context panel does not overwrite the panel to return to.
                _NotContextCurrentPanelName = _pane.ApplicationMenu.CurrentPanelName;//track what screen we came from for when the user selects something other that an item from the menu
            }

            bool enableContextSetting;
            // A missing or unparseable "RadarContextMenu" setting leaves the flag false, so the
            // panel is not switched. The acquire button state and the menu-mode notification below
            // still run in that case.
            bool.TryParse(System.Configuration.ConfigurationManager.AppSettings["RadarContextMenu"], out enableContextSetting);
            if (enableContextSetting)
            {
                _pane.ApplicationMenu.SetCurrentPanel("ContextPanel");
            }
            MultiButton btnAcq = _pane.ApplicationMenu.GetButton("ContextPanel", "btnDoAcquireTarget");
            if (btnAcq != null)
            {
                // The acquire button is shown only when the radar handler reports MARPA support.
                // Otherwise it is hidden.
                btnAcq.State = SharedModuleManager.RadarHandler.IsMARPASupported ? ButtonState.Normal : ButtonState.Hidden;
            }
            SharedModuleManager.UIModeHandler.SetMenuModeAndNotify();
        }

        #endregion
    }
}
