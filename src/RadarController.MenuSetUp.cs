/*
 * Builds and refreshes the radar application's menu buttons from the radar client manager (_TMng)
 * and the shared module handlers. SetUpApplicationMenu fetches the menu, loads user settings,
 * creates _TMng, then fills in initial button values and enables the main panel. The settings run
 * the TargetTrackingEnabled and GuardZoneEnabled setters, which write to the menu, so the menu has
 * to exist before settings load. Init creates the settings loader and the three UpDownValue
 * holders that the MARPA option buttons read later. Buttons are looked up by panel name and button
 * name, and most lookups tolerate a missing button.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.Applications.Radar.Properties;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.Common.Events;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.ClientChannels;
using Torrimex.Obdatra.Common.UI.Flexi.UI.Legend;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.PresentationParameters;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedModuleHandlerInterfaces.RadarServer.EventMediatorEvents;
using Torrimex.Obdatra.UI.AppViewComponents;
using Torrimex.Obdatra.SharedModuleHandlerInterfaces;
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Toolkit.SettingsLoader;
using ButtonState = Torrimex.Obdatra.Common.UI.ButtonState;

namespace Torrimex.Obdatra.Applications.Radar
{
    public sealed partial class RadarController : ControllerBase
    {
        /// <summary>
        /// Re-syncs the orientation panel buttons with _TMng after heading reliability changes.
        /// SetValue receives untranslated keys such as "LookAhead". Motion and orientation buttons
        /// are disabled while no reliable heading exists.
        /// </summary>
        public void OnReliableHeadingChanged()
        {
            // Read once so that both the motion mode and orientation buttons are judged against
            // the same heading state.
            var isHeadingReliable = SharedModuleManager.VoyageHandler.HasReliableHeading();
            string sv;
            var btn = _pane.ApplicationMenu.GetButton("OrientationPanel", "btnPosition");
            switch (_TMng.PositionMode)
            {
                case PositionEnum.LookAhead: sv = "LookAhead"; break;
                case PositionEnum.Centre: sv = "Center"; break;
                case PositionEnum.Offset: sv = "Manual"; break;
                default:    // essentially unknow, allow config errors
                    sv = String.Empty; break;
            }
            if(btn != null && !string.IsNullOrEmpty(sv))
            {
                btn.SetValue(sv);
            }

            btn = _pane.ApplicationMenu.GetButton("OrientationPanel", "btnMotionMode");
            // Any motion mode other than Relative shows as "True".
            sv = (_TMng.MotionMode == MotionEnum.Relative) ? "Relative" : "True";
            if (btn != null)
            {
                btn.State = isHeadingReliable ? ButtonState.Normal : ButtonState.Disabled;
                btn.SetValue(sv);
            }
            btn = _pane.ApplicationMenu.GetButton("OrientationPanel", "btnOrientation");
            switch (_TMng.Orientation)
            {
                case OrientationEnum.CourseUp: sv = "CourseUp"; break;
                case OrientationEnum.HeadUp: sv = "HeadUp"; break;
                case OrientationEnum.NorthUp: sv = "NorthUp"; break;
                // A null key leaves the orientation button untouched, including its enabled state.
                default: sv = null; break;
            }
            if (btn != null && !string.IsNullOrEmpty(sv))
            {
                btn.State = isHeadingReliable ? ButtonState.Normal : ButtonState.Disabled;
                btn.SetValue(sv);
            }

            btn = _pane.ApplicationMenu.GetButton("OrientationPanel", "btnGoToSetOffsetPanel");
            if (btn != null)
            {
                // The offset panel can be entered in every mode except true motion. This matches
                // the rule in SetInitialOrientationModeButtons.
                btn.State = (_TMng.MotionMode == MotionEnum.True) ? ButtonState.Disabled : ButtonState.Normal;
            }
        }

        private void SetCurrenTargetId(int id)
        {
        }

        public void CursorViewChanged()
        {
            _TMng.CursorCoordinateSystemChanged();
        }

        /// <summary>
        /// Restores only the position mode from a freshly built set of defaults; orientation and
        /// motion mode are left as they are.
        /// </summary>
        public void RecenterVessel()
        {
            RadarDefaultSettings defaultSettings = new RadarDefaultSettings();
            _TMng.PositionMode = defaultSettings.PositionMode;
        }

        /// <summary>
        /// Resets the current EBL, then updates the centre button on that EBL's floating panel.
        /// </summary>
        public void RecenterEBL()
        {
            _TMng.ResetEBL();
            // The index is incremented to build the names, so a current index of 0 targets
            // "FloatingEBL1Panel" and "btnCentreEBL1".
            int eblNum = _TMng.GetEBLCurrent() + 1;
            // The button shows "Off" when the EBL is still offset after the reset, and "On"
            // otherwise.
            SetButtonState("FloatingEBL" + eblNum + "Panel", "btnCentreEBL" + (eblNum), _TMng.IsEBLOffset() ? "Off" : "On");
        }

        /// <summary>
        /// Builds the radar menu and brings it to its starting state. The steps depend on this
        /// order: the menu must exist before settings load, because the settings setters touch its
        /// buttons. _TMng must exist before the initial button values are read from it.
        /// </summary>
        public override void SetUpApplicationMenu(Torrimex.Obdatra.UI.MenuController menuController)
        {
            _pane.ApplicationMenu = menuController.GetMenu(Torrimex.Obdatra.UI.ApplicationMenu.Radar, GetApplicationMenuDelegates());
            // Guard zones start as not implemented; the GuardZoneEnabled setter may then clear the
            // flag when the settings are loaded.
            _pane.ApplicationMenu.GetButton("MainPanel", "btnGoToGuardZonesPanel").NotImplemented = true;
            _pane.ApplicationMenu.GetButton("WaypointsRoutesPanel", "btnShowWaypointsRoutesDetails").NotImplemented = false;
            _pane.ApplicationMenu.GetButton("WaypointsRoutesPanel", "btnShowWaypointsRoutesDetails").NotImplemented = false;
            _pane.ApplicationMenu.GetButton("MonitorZonesPanel", "btnGoToSetupZone1Panel").NotImplemented = false;
            _pane.ApplicationMenu.GetButton("MonitorZonesPanel", "btnGoToSetupZone2Panel").NotImplemented = false;
            try
            {
                // Relies on _SettingsLoader created by Init. Any failure here, including a bad
                // boolean in a setting, is published and setup continues with the flags as they
                // stand.
                _SettingsLoader.LoadSettings(this);
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e);
            }
            // The pane is cast to RadarPaneForm to reach its canvas and status bar, so this
            // controller only works with that pane type.
            _TMng = new RadarClientManager(((RadarPaneForm)_pane)._Canvas, ((RadarPaneForm)_pane).infoStatusBar1, this);

            SetUpInitialButtonsValue();
            // Main panel buttons are enabled only while the radar status is Acquiring.
            SetStateForButtonsOnMainMenuPanel(SharedModuleManager.RadarHandler.Status == RadarStatusEnum.Acquiring);
            // Mirrors the pane's availability onto the menu.
            _pane.ApplicationMenu.Available = _pane.Available;
        }

        /// <summary>
        /// Written by the settings loader from the user config. Convert.ToBoolean accepts "true" or
        /// "false" in any case, turns null into false, and throws FormatException on any other
        /// text.
        /// </summary>
        [Obfuscation(Feature = "renaming")]
        [SettingsLoaderAttribute("TargetTrackingEnabled", ConfigValueEnum.Userconfig)]
        string TargetTrackingEnabled
        {
            set
            {
                _TTEnabled = Convert.ToBoolean(value);
                var btn = _pane.ApplicationMenu.GetButton("MainPanel", "btnGoToMARPAPanel");
                if (btn != null)
                {
                    // The MARPA entry is marked as not implemented whenever target tracking is off
                    // in the config.
                    btn.NotImplemented = !_TTEnabled;
                }
            }
        }

        [Obfuscation(Feature = "renaming")]
        [SettingsLoaderAttribute("GuardZoneEnabled", ConfigValueEnum.Userconfig)]
        string GuardZoneEnabled
        {
            // Unlike the target tracking setter, this one does not check the button for null; the
            // lookup result is used directly.
            set
            {
                _GZEnabled = Convert.ToBoolean(value);
                _pane.ApplicationMenu.GetButton("MainPanel", "btnGoToGuardZonesPanel").NotImplemented = !_GZEnabled;
            }
        }

        #region Initialisation and button set-up
        /// <summary>
        /// Creates the settings loader and the bounded up/down holders for safe distance, safe time
        /// and vector duration. It then applies the default view and radar adjustment and turns on
        /// spoke processing. Any exception is published rather than rethrown, so later fields may
        /// stay unset.
        /// </summary>
        private void Init()
        {
            try
            {
                _SettingsLoader = new RadarLocalSettingsLoader();

                // The second argument is a tenth of the radar range in integer arithmetic. For
                // example, a range of 1500 gives 15000 / 100 = 150, and any range below 10 gives
                // 0. The handler supplies the minimum and maximum.
                _SafeDistance = new UpDownValue(SharedModuleManager.RadarTargetHandler.DangerZoneInM,
                    Convert.ToInt32(SharedModuleManager.RadarHandler.Range) * 10 / 100,
                    SharedModuleManager.RadarTargetHandler.GetSafeZoneDMin(),
                    SharedModuleManager.RadarTargetHandler.GetSafeZoneDMax());
                _SafeDistance.Limited = true;

                _SafeTime = new UpDownValue(SharedModuleManager.RadarTargetHandler.DangerZoneInSec,
                    10,
                    SharedModuleManager.RadarTargetHandler.GetSafeZoneTMin(),
                    SharedModuleManager.RadarTargetHandler.GetSafeZoneTMax());
                _SafeTime.Limited = true;

                // Vector duration has a lower bound of 0 and no practical upper bound.
                _VectorDuration = new UpDownValue(SharedModuleManager.RadarTargetHandler.VectorLength, 1, 0, Int32.MaxValue);
                _VectorDuration.Limited = true;

                SetDefaultView();
                AdjustRadarInit();

                SharedModuleManager.RadarSpokeHandler.ProcessSpokes = true;
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e);
            }
        }

         /// <summary>
         /// Enables or disables the main panel navigation buttons and the radar adjustment
         /// controls. DebugRadar forces enabling. Simulate mode and the config flags can override
         /// the result afterwards.
         /// </summary>
         private void SetStateForButtonsOnMainMenuPanel(bool enable)
        {
            if (Torrimex.Obdatra.Common.AppSettingsHelper.DebugRadar)
            {
                enable = true;
            }
            MultiButton btn = _pane.ApplicationMenu.GetButton("MainPanel", "btnGoToAdjustRadarPanel");
            ButtonState state = enable ? ButtonState.Normal : ButtonState.Disabled;
            if (btn != null) btn.State = state;
            btn = _pane.ApplicationMenu.GetButton("MainPanel", "btnGoToPresentationPanel");
            if (btn != null) btn.State = state;
            btn = _pane.ApplicationMenu.GetButton("MainPanel", "btnGoToRangeBearingPanel");
            if (btn != null) btn.State = state;
            btn = _pane.ApplicationMenu.GetButton("MainPanel", "btnGoToOrientationPanel");
            if (btn != null) btn.State = state;
            btn = _pane.ApplicationMenu.GetButton("MainPanel", "btnGoToGuardZonesPanel");
            if (btn != null) btn.State = state;
            btn = _pane.ApplicationMenu.GetButton("MainPanel", "btnGoToMARPAPanel");
            // MARPA additionally requires the radar to support it.
            if (btn != null) btn.State = (enable && SharedModuleManager.RadarHandler.IsMARPASupported)? ButtonState.Normal : ButtonState.Disabled;

            bool simulating = SharedModuleManager.RadarHandler.IsInSimulateMode;

            // In simulate mode MARPA and the gain, sea clutter and FTC controls are disabled even
            // when enable is true. Outside simulate mode those adjustment controls are always
            // enabled, whatever enable says.
            if (simulating)
            {
                btn = _pane.ApplicationMenu.GetButton("MainPanel", "btnGoToMARPAPanel");
                if(btn != null) btn.State = ButtonState.Disabled;
                btn = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnGain");
                if(btn != null) btn.State = ButtonState.Disabled;
                btn = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnGainMode");
                if(btn != null) btn.State = ButtonState.Disabled;
                btn = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnSeaClutter");
                if(btn != null) btn.State = ButtonState.Disabled;
                btn = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnSeaClutterMode");
                if(btn != null) btn.State = ButtonState.Disabled;
                btn = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnFTCLevel");
                if(btn != null) btn.State = ButtonState.Disabled;
            }
            else
            {
                btn = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnGain");
                if(btn != null) btn.State = ButtonState.Normal;
                btn = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnGainMode");
                if(btn != null) btn.State = ButtonState.Normal;
                btn = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnSeaClutter");
                if(btn != null) btn.State = ButtonState.Normal;
                btn = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnSeaClutterMode");
                if(btn != null) btn.State = ButtonState.Normal;
                btn = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnFTCLevel");
                if(btn != null) btn.State = ButtonState.Normal;
            }

            // The config flags are applied again here, so a call that enables buttons still leaves
            // disabled features marked as not implemented.
            if(!_TTEnabled)
            {
                _pane.ApplicationMenu.GetButton("MainPanel", "btnGoToMARPAPanel").NotImplemented = true;
            }

            if(!_GZEnabled)
            {
                _pane.ApplicationMenu.GetButton("MainPanel", "btnGoToGuardZonesPanel").NotImplemented = true;
            }
        }

        /// <summary>
        /// Copies EBL/VRM 1 from _TMng onto its two adjust buttons. DomainData holds the raw number
        /// as text, and AdditionalButtonText holds the formatted label. Both are emptied when the
        /// pair is off.
        /// </summary>
        private void SetUpRangeBearing1Buttons()
        {
            double bearingInDeg = _TMng.EBL1AngleInDeg;

            Angle bearingAngle = Angle.Deg(bearingInDeg);
            // The angle is passed through To360 so that the stored value and the label use the
            // same angle.
            bearingAngle.To360();
            NauticalFormatProvider fmt = NauticalFormatProvider.Instance;
            // A relative EBL reference uses the relative bearing format; every other reference
            // uses the bearing format.
            string bearingStr = (_TMng.EBLRef != EBLReferenceEnum.EBLReferenceRelative) ? String.Format(fmt, "{0:ns.Bearing.Var+u[000]}", bearingAngle.InDeg) : String.Format(fmt, "{0:ns.BearingRel}", bearingAngle.InDeg);
            double distanceInM = _TMng.VRM1DistanceInM;
            bool VRM1on = _TMng.EBLVRM1On;
            var btn = _pane.ApplicationMenu.GetButton("VRMEBL1Panel", "btnAdjustEBL1");
            btn.DomainData = VRM1on ? bearingAngle.InDeg.ToString() : "";
            btn.AdditionalButtonText = VRM1on ? bearingStr : "";
            btn = _pane.ApplicationMenu.GetButton("VRMEBL1Panel", "btnAdjustVRM1");
            btn.DomainData = VRM1on ? distanceInM.ToString() : "";
            // DistFmt picks the format string from the distance itself, and that string is then
            // applied to the same distance.
            btn.AdditionalButtonText = VRM1on ? String.Format(fmt, NauticalFormatProvider.DistFmt(distanceInM), distanceInM) : "";
        }

        /// <summary>
        /// Same as SetUpRangeBearing1Buttons, but for EBL/VRM 2 on its own panel.
        /// </summary>
        private void SetUpRangeBearing2Buttons()
        {
            NauticalFormatProvider fmt = NauticalFormatProvider.Instance;
            double bearingInDeg = _TMng.EBL2AngleInDeg;
            Angle bearingAngle = Angle.Deg(bearingInDeg);
            bearingAngle.To360();

            string bearingStr = (_TMng.EBLRef != EBLReferenceEnum.EBLReferenceRelative) ? String.Format(fmt, "{0:ns.Bearing.Var+u[000]}", bearingAngle.InDeg) : String.Format(fmt, "{0:ns.BearingRel}", bearingAngle.InDeg);
            double distanceInM = _TMng.VRM2DistanceInM;
            bool VRM2on = _TMng.EBLVRM2On;
            MultiButton btn = _pane.ApplicationMenu.GetButton("VRMEBL2Panel", "btnAdjustEBL2");
            btn.DomainData = VRM2on ? bearingAngle.InDeg.ToString() : "";
            btn.AdditionalButtonText = VRM2on ? bearingStr : "";
            btn = _pane.ApplicationMenu.GetButton("VRMEBL2Panel", "btnAdjustVRM2");
            btn.DomainData = VRM2on ? distanceInM.ToString() : "";
            btn.AdditionalButtonText = VRM2on ? String.Format(fmt, NauticalFormatProvider.DistFmt(distanceInM), distanceInM) : "";
        }

        /// <summary>
        /// Sets the orientation panel from the motion and position modes. Nothing changes unless
        /// all four orientation buttons are found. Labels are translated through LT, unlike the
        /// untranslated keys used by OnReliableHeadingChanged.
        /// </summary>
        private void SetInitialOrientationModeButtons()
        {
            if (_pane.ApplicationMenu.GetButton("OrientationPanel", "btnResetTMPosition") != null &&
                _pane.ApplicationMenu.GetButton("OrientationPanel", "btnMotionMode") != null &&
                _pane.ApplicationMenu.GetButton("OrientationPanel", "btnGoToSetOffsetPanel") != null &&
                _pane.ApplicationMenu.GetButton("OrientationPanel", "btnPosition") != null)
            {

            
            // Relative motion, and any unlisted mode, disables the true-motion reset and allows
            // the offset panel. True motion does the reverse.
            switch (_TMng.MotionMode)
            {
                case MotionEnum.Relative:
                    _pane.ApplicationMenu.GetButton("OrientationPanel", "btnResetTMPosition").State = ButtonState.Disabled;
                    _pane.ApplicationMenu.GetButton("OrientationPanel", "btnMotionMode").AdditionalButtonText = LT.Get("Relative");
                    _pane.ApplicationMenu.GetButton("OrientationPanel", "btnGoToSetOffsetPanel").State = ButtonState.Normal;
                    break;
                case MotionEnum.True:
                    _pane.ApplicationMenu.GetButton("OrientationPanel", "btnResetTMPosition").State = ButtonState.Normal;
                    _pane.ApplicationMenu.GetButton("OrientationPanel", "btnMotionMode").AdditionalButtonText = LT.Get("True");
                    _pane.ApplicationMenu.GetButton("OrientationPanel", "btnGoToSetOffsetPanel").State = ButtonState.Disabled;
                    break;
                default:
                    _pane.ApplicationMenu.GetButton("OrientationPanel", "btnResetTMPosition").State = ButtonState.Disabled;
                    _pane.ApplicationMenu.GetButton("OrientationPanel", "btnMotionMode").AdditionalButtonText = LT.Get("Relative");
                    _pane.ApplicationMenu.GetButton("OrientationPanel", "btnGoToSetOffsetPanel").State = ButtonState.Normal;
                    break;
            }
            // The position button is found by name alone, without a panel.
            switch (_TMng.PositionMode)
            {
                case PositionEnum.LookAhead:
                    _pane.ApplicationMenu.GetButton("btnPosition").AdditionalButtonText = LT.Get("LookAhead");
                    break;
                case PositionEnum.Centre:
                    _pane.ApplicationMenu.GetButton("btnPosition").AdditionalButtonText = LT.Get("Center");
                    break;
                case PositionEnum.Offset:
                    _pane.ApplicationMenu.GetButton("btnPosition").AdditionalButtonText = LT.Get("Offset");
                    break;
                case PositionEnum.Unknown:    // shouldn't happen
                    _pane.ApplicationMenu.GetButton("btnPosition").AdditionalButtonText = String.Empty;
                    break;
                default:
                    break;

            }
            }
        }

        private void OrientationPanelButtonsState()
        {
            SetInitialOrientationModeButtons();
        }

        /// <summary>
        /// Fills the MARPA display and option buttons from the target handler and _TMng. It needs
        /// Init to have created _SafeDistance, _SafeTime and _VectorDuration first.
        /// </summary>
        private void InitMARPAOptionsButtons()
        {
            var targetHandler = SharedModuleManager.RadarTargetHandler;

            // The CPA button gets the translated text as its UpDownValue and the untranslated
            // "On"/"Off" key through SetValue.
            MultiButton panelButton = _pane.ApplicationMenu.GetButton("ShowMARPADataPanel", "btnShowCPAGraphic");
            string sv = _TMng.ShowCPA ? "On" : "Off";
            string av = LT.Get(sv);
            if(null != panelButton)
            {
                panelButton.UpDownValue = av;
                panelButton.SetValue(sv);
            }
                
            panelButton = _pane.ApplicationMenu.GetButton("MARPAOptionsPanel", "btnSafeDistance");
            _SafeDistance.PreservedValue = targetHandler.DangerZoneInM;
            NauticalFormatProvider fmt = NauticalFormatProvider.Instance;
            // Formats the holder's current Value after its PreservedValue has been set from the
            // handler.
            av = String.Format(fmt, "{0:ns.DistanceLarge.+u[#0.##]}", _SafeDistance.Value); // base prefix string
            if (null != panelButton)
            {
                panelButton.UpDownValue = av;
                panelButton.SetValue(av);
            }

            panelButton = _pane.ApplicationMenu.GetButton("MARPAOptionsPanel", "btnTimeToSafeDistance");
            _SafeTime.PreservedValue = targetHandler.DangerZoneInSec;
            if (null != panelButton)
            {
                // The handler stores seconds and the slider uses minutes, so 360 s becomes 6. The
                // label and DomainData both become "6" followed by the slider's tick suffix.
                TimeSpan safeTime = TimeSpan.FromSeconds(targetHandler.DangerZoneInSec);
                panelButton.SliderValue = (float)safeTime.TotalMinutes;
                panelButton.AdditionalButtonText = (panelButton.DomainData = string.Format("{0} {1}", panelButton.SliderValue, panelButton.SliderSmallTickSuffix));
            }

            panelButton = _pane.ApplicationMenu.GetButton("MARPAOptionsPanel", "btnVectorLength");
            _VectorDuration.PreservedValue = targetHandler.VectorLength;
            if (null != panelButton)
            {
                string intStr = _VectorDuration.PreservedValue.ToString();
                // Only the six listed vector lengths in seconds are accepted. Any other value, for
                // example 600, writes 180 back to the target handler and selects "180". The button
                // always receives the seconds string, not the translated text.
                switch (_VectorDuration.PreservedValue)
                {
                    case (1800):
                        av = LT.Get("30 Minutes");
                        break;
                    case (900):
                        av = LT.Get("15 Minutes");
                        break;
                    case (360):
                        av = LT.Get("6 Minutes");
                        break;
                    case (180):
                        av = LT.Get("3 Minutes");
                        break;
                    case (60):
                        av = LT.Get("1 Minute");
                        break;
                    case (30):
                        av = LT.Get("30 Seconds");
                        break;
                    default:
                        targetHandler.VectorLength = 180;
                        intStr = "180";
                        av = LT.Get("3 Minutes");
                        break;
                }
                panelButton.SetValue(intStr);
            }

            panelButton = _pane.ApplicationMenu.GetButton("MARPAOptionsPanel", "btnVectorReference");
            // Compares the upper-cased name of the vector reference enum value. A name other than
            // R, T or MODE passes a null value.
            switch (_TMng.VectorRef.ToString("G").ToUpper())
            {
                case "R":
                    av = LT.Get(sv = "Relative");
                    break;
                case "T":
                    av = LT.Get(sv = "True");
                    break;
                case "MODE":
                    av = LT.Get(sv = "Match Motion");
                    break;
                default:
                    sv = null;
                    break;
            }
            MultiButton.SetValue(panelButton, sv);

            // Target history is shown on both the MARPA panel and the options panel, and both are
            // set from the same flag.
            panelButton = _pane.ApplicationMenu.GetButton("MARPAPanel", "btnShowTargetHistory");
            MultiButton.SetOnOff(panelButton, _TMng.ShowTargetHistory);
            panelButton = _pane.ApplicationMenu.GetButton("MARPAOptionsPanel", "btnShowTargetHistory");
            MultiButton.SetOnOff(panelButton, _TMng.ShowTargetHistory);
            panelButton = _pane.ApplicationMenu.GetButton("MARPAOptionsPanel", "btnShowSafeRing");
            MultiButton.SetOnOff(panelButton, _TMng.ShowSafeRing);
            panelButton = _pane.ApplicationMenu.GetButton("AcquireTargetPanel", "btnTargetType");
            // Any target type other than StormCentre shows as "Normal".
            MultiButton.SetValue(panelButton, _TMng.TargetType == TargetTypeEnum.StormCentre ? "Storm Centre" : "Normal");
        }
        #endregion
    }
}
