/*
 * Drives three radar menu panels: the MARPA target context panel, the Adjust Radar panel (gain,
 * sea clutter, rain/FTC) and the Installation panel (bearing alignment, zero range offset). Each
 * adjust setting keeps a working field and a Preserve copy. Slide handlers push the working value
 * to the shared RadarHandler as it changes, Cancel handlers send the preserved value back, and
 * OK/Close handlers copy the working value into the preserved one and force Manual mode.
 * _CurrentTargetID is set when the context panel opens and read by every context button handler,
 * and AdjustRadarInit must run before the button setters because they read the fields it fills.
 */
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.Common.UnitConversion;
using System;
using System.Configuration;

using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Toolkit.LanguageTranslation;

using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.SettingsLoader;
using Torrimex.Obdatra.EventMediatorInterface;

namespace Torrimex.Obdatra.Applications.Radar

{
    public sealed partial class RadarController : ControllerBase
    {
        #region Public Methods
        /// <summary>
        /// Any panel whose name contains "Context" is not stored, so opening a context panel from
        /// another context panel keeps the earlier non-context name. The target id is stored before
        /// the MARPA support check, so it is updated even when the method returns without showing
        /// the panel.
        /// </summary>
        public void GoToMARPAContextPanel(int id, bool showDetails, bool showCPA)
        {
            if (!_pane.ApplicationMenu.CurrentPanelName.Contains("Context"))
            {
                _NotContextCurrentPanelName = _pane.ApplicationMenu.CurrentPanelName;                
            }

            _CurrentTargetID = id;

            if (!SharedModuleManager.RadarHandler.IsMARPASupported)
                return;

            bool enabledContextMenu;
            // bool.TryParse leaves enabledContextMenu false when the setting is missing or is not
            // "true"/"false", so the context panel stays closed unless the setting is present and
            // true.
            bool.TryParse(ConfigurationManager.AppSettings["RadarMARPAContextMenu"], out enabledContextMenu);

            if (enabledContextMenu)
            {
                // Targets are keyed by the id's string form, for example id 7 looks up "7"; a null
                // result ends the method before the panel changes.
                Target trackInfo = SharedModuleManager.RadarTargetHandler.Target[_CurrentTargetID.ToString()];
                if (trackInfo == null)
                    return;
                 

                _pane.ApplicationMenu.SetCurrentPanel("ContextMARPAPanel");

                SharedModuleManager.UIModeHandler.SetMenuModeAndNotify();

                MultiButton showCPAButton = _pane.ApplicationMenu.GetButton("ContextMARPAPanel", "btnShowCPAGraphic");
                if (showCPAButton != null)
                {
                    //when tcpa < 0, "btnShowCPAGraphic" button should hide.
                    showCPAButton.State = (trackInfo.TargetStruct.TCPA >= 0) ? ButtonState.Active : ButtonState.Hide;
                        
                    // The On/Off value follows the caller's showCPA flag even when the state above
                    // has just hidden the button.
                    showCPAButton.SetValue(showCPA ? "On" : "Off");                    
                }

                MultiButton marpaDataButton = _pane.ApplicationMenu.GetButton("ContextMARPAPanel", "btnShowMARPAData");

                if (marpaDataButton != null)
                {
                    // The data button is always made active here, unlike the CPA button, whose
                    // visibility depends on TCPA.
                    marpaDataButton.State = ButtonState.Active;
                    marpaDataButton.SetValue(showDetails ? "On" : "Off");
                }
            }
        }

        #endregion

        #region MARPA context menu button events
        /// <summary>
        /// Acts on the target id stored by GoToMARPAContextPanel. Nothing happens, and the context
        /// menu stays open, unless the pane is a RadarPaneForm with a canvas.
        /// </summary>
        void DoCancelTarget(object sender, MultiChangedEventArgs e)
        {
            RadarPaneForm RPF = _pane as RadarPaneForm;
            if ((RPF != null) && (RPF._Canvas != null))
            {
                _TMng.DoCancelTarget(_CurrentTargetID);
                RPF._Canvas.ClearPositionMarker();

                ReturnFromContextMenu();
            }

        }

        void DoShowTargetData(object sender, MultiChangedEventArgs e)
        {
            RadarPaneForm RPF = _pane as RadarPaneForm;
            if ((RPF != null) && (RPF._Canvas != null))
            {
                // Only "On" and "Off" change the details; any other value skips both cases but
                // still updates the button, clears the marker and leaves the context menu.
                switch (e.EventTemplate.DomainData)
                {
                    case ("On"):
                        _TMng.ShowDetailsForTarget(_CurrentTargetID);
                        break;
                    case ("Off"):
                        _TMng.HideDetailsForTarget(_CurrentTargetID);
                        break;
                }

                UpdateButtonSelectedChild(sender, e.EventTemplate.DomainData);

                RPF._Canvas.ClearPositionMarker();

                ReturnFromContextMenu();
            }
        }

        /// <summary>
        /// The reset is left entirely to the radar handler; no panel values are refreshed here.
        /// </summary>
        void DoRestoreToFactoryDefaults(object sender, MultiChangedEventArgs e)
        {
            SharedModuleManager.RadarHandler.ResetToTheFactoryDefaultSetting();
        }

        void DoShowCPA(object sender, MultiChangedEventArgs e)
        {
            RadarPaneForm RPF = _pane as RadarPaneForm;
            if ((RPF != null) && (RPF._Canvas != null))
            {
                // Besides showing or hiding the CPA for this target, the manager-wide ShowCPA flag
                // is set to match, and the CPA buttons are refreshed after leaving the context
                // menu.
                switch (e.EventTemplate.DomainData)
                {
                    case ("On"):
                        _TMng.ShowCPA = true;
                        _TMng.ShowCPAForCurrentTarget(_CurrentTargetID);
                        break;
                    case ("Off"):
                        _TMng.ShowCPA = false;
                        _TMng.HideCPAForTarget(_CurrentTargetID);
                        break;
                }

                UpdateButtonSelectedChild(sender, e.EventTemplate.DomainData);

                RPF._Canvas.ClearPositionMarker();
                ReturnFromContextMenu();

                UpdateMARPACPAButtons();
            }
        }

        void DoReturnFromContextMARPAMenu(object sender, MultiChangedEventArgs e)
        {
            ReturnFromContextMenu();
        }
        #endregion

        #region radar application menu events
        #region adjust radar
        /// <summary>
        /// Modes come from the handler, but a range rider flag overrides the reported mode byte. In
        /// either auto mode the working value is the configured auto value rather than the
        /// handler's, e.g. with _seaMode Auto_Offshore, _seaClutter becomes seaAuto whatever
        /// STCSeaValue holds.
        /// </summary>
        private void AdjustRadarInit()
        {
            // Convert.ToByte returns 0 for a missing setting and throws for text that is not a
            // number from 0 to 255.
            seaAuto = Convert.ToByte(ConfigurationManager.AppSettings["RadarSeaAutoValue"]);
            gainAuto = Convert.ToByte(ConfigurationManager.AppSettings["RadarGainAutoValue"]);
            
            RadarHandler handler = SharedModuleManager.RadarHandler;

            // Each chained assignment sets the working field and its Preserve copy to the same
            // value, which the Cancel handlers later restore.
            _FTCLevel = _FTCLevelPreserve = handler.STCRainValue.BytesToPercentage();

            _gainMode = _gainModePreserve = (GainModeEnum)(handler.IsGainRangeRiderSet ? (byte)GainModeEnum.Range_Rider : handler.GainMode);          
            
            _seaMode = _seaModePreserve = (SeaModeEnum)(handler.IsSeaRangeRiderSet ? (byte)SeaModeEnum.Range_Rider : handler.STCSeaMode);
            _seaClutter = _seaClutterPreserve = (_seaMode == SeaModeEnum.Auto_Harbor || _seaMode == SeaModeEnum.Auto_Offshore) ? seaAuto : handler.STCSeaValue.BytesToPercentage();

            _gain = _gainPreserve = (_gainMode == GainModeEnum.Auto_Harbor || _gainMode == GainModeEnum.Auto_Offshore) ? gainAuto : handler.GainValue.BytesToPercentage();
        }
        /// <summary>
        /// The same string fills the up/down value, the extra text, DomainData and the selected
        /// child, so the four stay in step.
        /// </summary>
        private void SetRangeOffsetButton()
        {
            MultiButton button = _pane.ApplicationMenu.GetButton("InstallationPanel", "btnRangeOffset");
            if (button != null)
            {
                int intValue = SharedModuleManager.RadarHandler.ZeroRangeOffset;
                string stringValue = intValue.ToString();
                button.UpDownValue = stringValue;
                button.AdditionalButtonText = stringValue;
                button.DomainData = button.AdditionalButtonText;
                SetButtonCurrentChild(button, stringValue);
            }
        }
        
        private void SetBearingAlignmentButton()
        {
            MultiButton button = _pane.ApplicationMenu.GetButton("InstallationPanel", "btnBearingAlignment");
            if (button != null)
            {
                // The stored offset is divided by 10 before display, e.g. a stored 900 is shown as
                // 90 followed by the degree symbol.
                int intValue = Convert.ToInt32(SharedModuleManager.RadarHandler.ZeroBearingOffset / 10);
                string stringValue = intValue.ToString() + Conversion.DegreesSymbol;
                button.UpDownValue = stringValue;
                button.AdditionalButtonText = stringValue;
                button.DomainData = button.AdditionalButtonText;
                SetButtonCurrentChild(button, stringValue);
            }
        }

        /// <summary>
        /// The slider takes the preserved gain. In either auto mode the text is the translated
        /// "Auto"; otherwise it is the value plus the tick suffix, e.g. 45 with suffix "%" gives
        /// "45%".
        /// </summary>
        private void SetGainButton()
        {
            MultiButton button = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnGain");

            if (button != null)
            {
                button.SliderValue = this._gainPreserve;
                if (_gainMode == GainModeEnum.Auto_Harbor || _gainMode == GainModeEnum.Auto_Offshore)
                {
                    button.AdditionalButtonText = LT.Get("Auto");
                }
                else
                {
                    button.AdditionalButtonText = string.Format("{0}{1}", button.SliderValue, button.SliderSmallTickSuffix);
                }
            }
        }
      
        private void SetGainModeButton()
        {
            MultiButton button = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnGainMode");

            if (button != null)
            {
                // Underscores become spaces and both auto variants collapse to "Auto", matching
                // the cases DoGainMode accepts; Range_Rider shows as "Range Rider".
                string displayValue = _gainModePreserve.ToString("G").Replace("_", " ");
                if (displayValue.StartsWith("Auto"))
                {
                    displayValue = "Auto";
                }

                button.SetValue(displayValue);
            }
        }

        private void SetSeaButton()
        {
            MultiButton button = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnSeaClutter");

            if (button != null)
            {
                // As with gain, the slider uses the preserved value, but the auto text keeps the
                // harbor/offshore name, e.g. Auto_Harbor shows the translated "Auto Harbor".
                button.SliderValue = this._seaClutterPreserve;
                if (_seaMode == SeaModeEnum.Auto_Harbor || _seaMode == SeaModeEnum.Auto_Offshore)
                {
                    button.AdditionalButtonText = LT.Get(_seaMode.ToString("G").Replace("_", " "));
                }
                else
                {
                    button.AdditionalButtonText = string.Format("{0}{1}", button.SliderValue, button.SliderSmallTickSuffix);
                }
            }
        }

        private void SetSeaModeButton()
        {
            MultiButton button = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnSeaClutterMode");

            if (button != null)
            {
                // Reads the working _seaMode, not the preserved one, and keeps harbor and offshore
                // distinct, e.g. Auto_Offshore becomes "Auto Offshore", one of the names
                // DoSeaClutterMode handles.
                string displayValue = Enum.GetName(typeof(SeaModeEnum), this._seaMode).Replace('_', ' ');

                button.SetValue(displayValue);
            }
        }

        /// <summary>
        /// Reads the rain level straight from the handler rather than from _FTCLevel, so the button
        /// shows what the radar reports.
        /// </summary>
        private void SetRainButton()
        {
            MultiButton button = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnFTCLevel");

            if (button != null)
            {
                //coz sliderValue is float type and has to treat it as int type
                int ftcLevel = (int)SharedModuleManager.RadarHandler.STCRainValue.BytesToPercentage();

                string displayValue = ftcLevel.ToString() + button.SliderSmallTickSuffix;

                button.SetValue(displayValue);

                button.SliderValue = (float)ftcLevel;
            }
        }
        
        /// <summary>
        /// Must follow AdjustRadarInit, since the gain and sea setters read the modes and preserved
        /// values it fills; in simulate mode the button visibility is then reset from the settings.
        /// </summary>
        private void SetInitAdjustRadarValue()
        {
            SetGainButton();
            SetGainModeButton();

            SetSeaButton();
            SetSeaModeButton();

            SetRainButton();

            if (SharedModuleManager.RadarHandler.IsInSimulateMode)
                SimulateModeChanged(true);
        }

        /// <summary>
        /// Releases the up/down helpers that GoToInstallationPanel creates each time the panel is
        /// opened.
        /// </summary>
        private void DisposeAdjustRadarVariables()
        {
            _BearingAlignment = null;
            _ZeroRangeOffset = null;
        }

        /// <summary>
        /// DomainData is read as "direction|step", e.g. "UP|5" moves up by 5 and "DOWN|10" down by
        /// 10; any direction other than exactly "UP" moves down. Without a '|' the defaults of up
        /// by 1 are used, and a step that is not a number throws.
        /// </summary>
        void DoRangeOffset(object sender, MultiChangedEventArgs e)
        {
            string[] parameters = ((MultiButton)sender).DomainData.Split('|');
            bool bDirection = true;
            int iStep = 1;
            if (parameters != null && parameters.Length > 1)
            {
                bDirection = (parameters[0] == "UP") ? true : false;
                iStep = Convert.ToInt32(parameters[1]);
            }

            SharedModuleManager.RadarHandler.ZeroRangeOffsetChanged(bDirection, iStep);
        }

        void DoRangeOffsetButtonClick(object sender, EventArgs e)
        {
            // Exceptions from the preset call are published and swallowed so they do not leave the
            // click handler.
            try
            {
                SharedModuleManager.RadarHandler.SetZeroRangeOffsetPresetValue();
            }
            catch (Exception ex)
            {
                //The exception thrown when pop testing page into os.
                ExceptionManager.Publish(ex);
                return;
            }
        }

        /// <summary>
        /// Cancel and OK are left to the handler; OK makes the same preset call as the button
        /// click, but without the exception guard.
        /// </summary>
        void DoRangeOffsetCancel(object sender, EventArgs e)
        {
            SharedModuleManager.RadarHandler.CancelZeroRangeOffset();
        }

        void DoRangeOffsetOK(object sender, EventArgs e)
        {
            SharedModuleManager.RadarHandler.SetZeroRangeOffsetPresetValue();
            
        }


        #endregion

        #region Switch Menu Panel
        void GoToInstallationPanel(object sender, MultiChangedEventArgs e)
        {
            _pane.ApplicationMenu.SetCurrentPanel("InstallationPanel");

            RadarHandler handler = SharedModuleManager.RadarHandler;
            
            // Both helpers start from the current handler values: bearing moves in steps of 12
            // within 0 to 3600, range offset in steps of 1 within 0 to 255.
            this._BearingAlignment = new UpDownValue((int)handler.ZeroBearingOffset,12,0,3600);
            this._ZeroRangeOffset = new UpDownValue(handler.ZeroRangeOffset, 1, 0, 0xff);
                
            this.SetBearingAlignmentButton();
            this.SetRangeOffsetButton();

         }

        void GoToAdjustRadarPanel(object sender, MultiChangedEventArgs e)
        {
            _pane.ApplicationMenu.SetCurrentPanel("AdjustRadarPanel");

            // Fields are loaded first so the setters called next show current handler values.
            AdjustRadarInit();

            SetInitAdjustRadarValue();
        }

        void DoGainButtonClick(object sender, EventArgs e)
        {
            try
            {
                // Opening the slider re-reads the radar's gain into both copies, so a later Cancel
                // returns to what the radar reported when the slider opened, not to an older
                // value.
                this._gain = this._gainPreserve = SharedModuleManager.RadarHandler.GainValue.BytesToPercentage();
                this.InitSlider((MultiButton)sender, this._gain);
            }
            catch (Exception ex)
            {
                //The exception thrown when pop testing page into os.
                ExceptionManager.Publish(ex);
            }
        }
        void DoRadarOnOffButtonClick(object sender, EventArgs e)
        {
            //do nothing
        }

        void DoSeaButtonClick(object sender, EventArgs e)
        {
            try
            {
                this._seaClutter = this._seaClutterPreserve = SharedModuleManager.RadarHandler.STCSeaValue.BytesToPercentage();
                this.InitSlider((MultiButton)sender, this._seaClutter);
            }
            catch (Exception ex)
            {
                //The exception thrown when pop testing page into os.
                ExceptionManager.Publish(ex);
            }
        }

        void DoFTCButtonClick(object sender, EventArgs e)
        {
            try
            {
                this._FTCLevel = this._FTCLevelPreserve = SharedModuleManager.RadarHandler.STCRainValue.BytesToPercentage();
                this.InitSlider((MultiButton)sender, this._FTCLevel);
            }
            catch (Exception ex)
            {
                //The exception thrown when pop testing page into os.
                ExceptionManager.Publish(ex);
            }
        }
        #endregion

        #region gain

        /// <summary>
        /// "Auto" always selects Auto_Harbor. An unknown value leaves the mode unchanged, but the
        /// current mode is still written to the handler.
        /// </summary>
        void DoGainMode(object sender, MultiChangedEventArgs e)
        {
            IMultiButton button = _pane.ApplicationMenu.GetButton("btnGainMode");
        
            switch (e.EventTemplate.DomainData)
            {
                case "Manual":
                    _gainMode = _gainModePreserve = GainModeEnum.Manual;
                    break;
                case "Range Rider":
                    _gainMode = _gainModePreserve = GainModeEnum.Range_Rider;
                    break;
                case "Auto":
                    _gainMode = _gainModePreserve = GainModeEnum.Auto_Harbor;
                    break;
                default:
                    break;
            }

            SharedModuleManager.RadarHandler.GainMode = (byte)this._gainMode;
        }

        /// <summary>
        /// Sliding forces Manual in the working mode only; _gainModePreserve keeps the earlier mode
        /// so DoGainCancel can restore it.
        /// </summary>
        void DoGainSlide(object sender, ValueChangedEventArgs e)
        {
            if (_gain != e.NewValue)
            {
                this._gainMode = GainModeEnum.Manual; 
                this._gain = e.NewValue;

                byte sliderValue = Conversion.PercentageToByte(this._gain);

                // Only a change of at least one byte is sent, e.g. with the handler at 100 a new
                // byte of 100 is skipped and 101 is sent; _gain is updated either way.
                int millVolt = Math.Abs(SharedModuleManager.RadarHandler.GainValue - sliderValue);
                if (millVolt >= 1)
                    SharedModuleManager.RadarHandler.SetGain((byte)this._gainMode, sliderValue);
            }
        }

        /// <summary>
        /// Value and mode are both restored from the preserved copies and sent in one SetGain call.
        /// </summary>
        void DoGainCancel(object sender, EventArgs e)
        {
            this._gain = _gainPreserve;
            byte sliderValue = Conversion.PercentageToByte(this._gain);
            this._gainMode = this._gainModePreserve;

            SharedModuleManager.RadarHandler.SetGain((byte)this._gainMode, sliderValue);
        }

        void DoGainClose(object sender, EventArgs e)
        {
            // The working gain is committed before the sender check, so a sender that is not a
            // MultiButton still updates the preserved value but sends nothing to the radar.
            _gainPreserve = this._gain;
              
            MultiButton button = sender as MultiButton;
            if (button == null)
                return;

            button.AdditionalButtonText = string.Format("{0}{1}", button.SliderValue.ToString(), button.SliderSmallTickSuffix);

            byte sliderValue = Conversion.PercentageToByte(_gain);

            // Closing the slider commits Manual as both the working and preserved mode, even if
            // the gain was in an auto or range rider mode before.
            this._gainMode = this._gainModePreserve = GainModeEnum.Manual;

            SharedModuleManager.RadarHandler.SetGain((byte)this._gainMode, sliderValue);
        }

        void DoSeaClose(object sender, EventArgs e)
        {
            // Same order as DoGainClose: commit first, then return early when the sender is not a
            // MultiButton.
            _seaClutterPreserve = this._seaClutter;

            MultiButton btnSea = sender as MultiButton;
            if (btnSea == null)
                return;

            btnSea.AdditionalButtonText = string.Format("{0}{1}", btnSea.SliderValue.ToString(), btnSea.SliderSmallTickSuffix);


            byte val = Conversion.PercentageToByte(_seaClutter);

            this._seaMode = SeaModeEnum.Manual;
            this._seaModePreserve = this._seaMode;
            SharedModuleManager.RadarHandler.SetSea((byte)this._seaMode, val);
        }

        /// <summary>
        /// Rain has no mode, so closing only commits and sends the level.
        /// </summary>
        void DoFTCClose(object sender, EventArgs e)
        {
            this._FTCLevelPreserve = this._FTCLevel;

            MultiButton ftcButton = sender as MultiButton;
            if (ftcButton == null)
                return;

            ftcButton.AdditionalButtonText = string.Format("{0}{1}", ftcButton.SliderValue.ToString(), ftcButton.SliderSmallTickSuffix);
            byte val = Conversion.PercentageToByte(_FTCLevel);

            SharedModuleManager.RadarHandler.STCRainValue = val;
        }

        /// <summary>
        /// The button text comes from the event's template slider value, not from the sender's
        /// slider; the cast throws when the sender is not a MultiButton.
        /// </summary>
        void DoGainOK(object sender, MultiChangedEventArgs e)
        {
            _gainPreserve = this._gain;
          
            ((MultiButton)sender).AdditionalButtonText = string.Format("{0}{1}", e.EventTemplate.SliderValue.ToString(), e.EventTemplate.SliderSmallTickSuffix);

            byte sliderValue = Conversion.PercentageToByte(_gain);

            this._gainMode = this._gainModePreserve = GainModeEnum.Manual;

            SharedModuleManager.RadarHandler.SetGain((byte)this._gainMode, sliderValue);
        }
        #endregion

        #region Sea Clutter
        /// <summary>
        /// Each of the four names maps to one mode; an unknown value leaves the mode unchanged but
        /// still writes the current mode to the handler.
        /// </summary>
        void DoSeaClutterMode(object sender, MultiChangedEventArgs e)
        {
            IMultiButton button = _pane.ApplicationMenu.GetButton("btnSeaClutterMode");

            switch (e.EventTemplate.DomainData)
            {
                case "Manual":
                    _seaMode = _seaModePreserve = SeaModeEnum.Manual;
                    break;
                case "Range Rider":
                    _seaMode = _seaModePreserve = SeaModeEnum.Range_Rider;
                    break;
                case "Auto Harbor":
                    _seaMode = _seaModePreserve = SeaModeEnum.Auto_Harbor;
                    break;
                case "Auto Offshore":
                    _seaMode = _seaModePreserve = SeaModeEnum.Auto_Offshore;
                    break;
                default:
                    break;
            }
            SharedModuleManager.RadarHandler.STCSeaMode = (byte)this._seaMode;
        }

        /// <summary>
        /// Unlike DoGainSlide, every change is sent with no byte threshold.
        /// </summary>
        void DoSeaClutterSlide(object sender, ValueChangedEventArgs e)
        {
            if (_seaClutter != e.NewValue)
            {
                this._seaMode = SeaModeEnum.Manual;
                _seaClutter = e.NewValue;
                byte val = Conversion.PercentageToByte(_seaClutter);

                SharedModuleManager.RadarHandler.SetSea((byte)this._seaMode, val);
            }
        }

        /// <summary>
        /// Value and mode are restored from the preserved copies and sent together, undoing the
        /// forced Manual from sliding.
        /// </summary>
        void DoSeaClutterCancel(object sender, EventArgs e)
        {
            _seaClutter = _seaClutterPreserve;
            byte sliderValue = Conversion.PercentageToByte(_seaClutter);
            this._seaMode = this._seaModePreserve;

            SharedModuleManager.RadarHandler.SetSea((byte)this._seaMode, sliderValue);
        }

        void DoSeaClutterOK(object sender, MultiChangedEventArgs e)
        {
            _seaClutterPreserve = _seaClutter;

            ((MultiButton)sender).AdditionalButtonText = string.Format("{0}{1}", e.EventTemplate.SliderValue.ToString(), e.EventTemplate.SliderSmallTickSuffix);
            byte sliderValue = Conversion.PercentageToByte(_seaClutter);

            this._seaMode = SeaModeEnum.Manual;
            this._seaModePreserve = this._seaMode;

            SharedModuleManager.RadarHandler.SetSea((byte)this._seaMode, sliderValue);
        }
        #endregion

        #region Rain Clutter
        /// <summary>
        /// The threshold here is more than one byte, e.g. with the handler at 100 a new byte of 101
        /// is not sent but 102 is; _FTCLevel still changes, so a later OK or Close sends it.
        /// </summary>
        void DoFTCLevelSlide(object sender, ValueChangedEventArgs e)
        {
            if (_FTCLevel != e.NewValue)
            {
                _FTCLevel = e.NewValue;

                byte val = Conversion.PercentageToByte(_FTCLevel);

                int millVolt = Math.Abs(SharedModuleManager.RadarHandler.STCRainValue - val);
                if (millVolt > 1)
                    SharedModuleManager.RadarHandler.STCRainValue = val;
            }
        }

        /// <summary>
        /// Sends the preserved level back to the radar, undoing what the slide handler sent.
        /// </summary>
        void DoFTCLevelCancel(object sender, EventArgs e)
        {
            this._FTCLevel = this._FTCLevelPreserve;
            byte val = Conversion.PercentageToByte(_FTCLevel);
            
            SharedModuleManager.RadarHandler.STCRainValue = val;
        }

        void DoFTCLevelOK(object sender, MultiChangedEventArgs e)
        {
            this._FTCLevelPreserve = this._FTCLevel;
            ((MultiButton)sender).AdditionalButtonText = e.EventTemplate.SliderValue.ToString() + e.EventTemplate.SliderSmallTickSuffix;
            byte val = Conversion.PercentageToByte(_FTCLevel);

            SharedModuleManager.RadarHandler.STCRainValue = val;
        }
        #endregion
        #region installation

        /// <summary>
        /// Uses the same "direction|step" format and defaults as DoRangeOffset.
        /// </summary>
        void DoBearingAlignment(object sender, MultiChangedEventArgs e)
        {
            string[] parameters = ((MultiButton)sender).DomainData.Split('|');
            bool bDirection = true;
            int iStep = 1;
            if (parameters != null && parameters.Length > 1)
            {
                bDirection = (parameters[0] == "UP") ? true : false;
                iStep = Convert.ToInt32(parameters[1]);
            }
            SharedModuleManager.RadarHandler.ZeroBearingChanged(bDirection, iStep);
        }

        /// <summary>
        /// As with range offset, preset errors are published and swallowed here but not in
        /// DoBearingAlignmentOK.
        /// </summary>
        void DoBearingAlignmentButtonClick(object sender, EventArgs e)
        {
            try
            {
                SharedModuleManager.RadarHandler.SetZeroBearingOffsetPresetValue();
            }
            catch (Exception ex)
            {
                //The exception thrown when pop testing page into os.
                ExceptionManager.Publish(ex);
                return;
            }
        }

        void DoBearingAlignmentCancel(object sender, EventArgs e)
        {
            SharedModuleManager.RadarHandler.CancelZeroBearingOffset();
        }
        void DoBearingAlignmentOK(object sender, EventArgs e)
        {            
            SharedModuleManager.RadarHandler.SetZeroBearingOffsetPresetValue();
        }

        #endregion

        #region Other overridden public methods
        /// <summary>
        /// In simulate mode, with a settings loader, each group's visibility comes from a default
        /// setting; a setting that fails to convert counts as false and hides the buttons. Gain and
        /// gain mode share one setting, as do sea and sea mode. Otherwise all five adjust buttons
        /// become active, and the acquire-target button is not touched.
        /// </summary>
        public void SimulateModeChanged(bool simulate)
        {
            if (simulate && this._SettingsLoader != null)
            {
                bool enable = false;
                try
                {
                    // Each try block resets enable, so one group's failed read does not carry
                    // another group's value.
                    enable = Convert.ToBoolean(this._SettingsLoader.GetDefaultValue("TargetTrackingEnabledInSimulateMode"));
                }
                catch
                {
                    enable = false;
                }

                MultiButton btnAcquireTarget = _pane.ApplicationMenu.GetButton("MainPanel", "btnGoToAcquireTargetPanel");


                if (btnAcquireTarget != null)
                {
                    btnAcquireTarget.State = enable ? ButtonState.Active : ButtonState.Hide;
                }

                #region adjust radar set state
                MultiButton btnGain = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnGain");
                
                try
                {
                    enable = Convert.ToBoolean(this._SettingsLoader.GetDefaultValue("GainEnabledInSimulateMode"));
                }
                catch
                {
                    enable = false;
                }
                
                if (btnGain != null)
                {
                    btnGain.State = enable ? ButtonState.Active : ButtonState.Hide;
                }

                MultiButton btnGainMode = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnGainMode");
                if (btnGainMode != null)
                  btnGainMode.State = enable ? ButtonState.Active : ButtonState.Hide;

                MultiButton btnSea = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnSeaClutter");
                
                try
                {
                    enable = Convert.ToBoolean(this._SettingsLoader.GetDefaultValue("SeaClutterEnabledInSimulateMode"));
                }
                catch
                {
                    enable = false;
                }

                if (btnSea != null)
                    btnSea.State = enable ? ButtonState.Active : ButtonState.Hide;

                MultiButton btnSeaMode = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnSeaClutterMode");
                if (btnSeaMode != null)
                    btnSeaMode.State = enable ? ButtonState.Active : ButtonState.Hide;

                MultiButton btnFTC = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnFTCLevel");
                
                try
                {
                    enable = Convert.ToBoolean(this._SettingsLoader.GetDefaultValue("RainEnabledInSimulateMode"));
                }
                catch
                {
                    enable = false;
                }


                if (btnFTC != null)
                    btnFTC.State = enable ? ButtonState.Active : ButtonState.Hide;
                #endregion
            }
            else
            {
                int status = (int)SharedModuleManager.RadarHandler.Status;

                #region adjust radar setstate
                MultiButton btnGain = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnGain");
                if (btnGain != null)
                    btnGain.State =ButtonState.Active;

                MultiButton btnGainMode = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnGainMode");
                if (btnGainMode != null)
                    btnGainMode.State = ButtonState.Active;

                MultiButton btnSea = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnSeaClutter");
                if (btnSea != null)
                    btnSea.State =ButtonState.Active;

                MultiButton btnSeaMode = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnSeaClutterMode");
                if (btnSeaMode != null)
                    btnSeaMode.State =ButtonState.Active;

                MultiButton btnFTC = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnFTCLevel");
                if (btnFTC != null)
                    btnFTC.State =ButtonState.Active;
                #endregion
            }

            // Runs in both branches, after the button states are set.
            if (!_GZEnabled)
            {
              _pane.ApplicationMenu.GetButton("MainPanel", "btnGoToGuardZonesPanel").NotImplemented = false;
            }            

        }
        #endregion
        #endregion
        #region Rule 116a compliance, PT54494

        /// <summary>
        /// When range rider is not set and the reported mode is harbour or automatic, the slider
        /// takes the configured seaAuto, the text shows "Auto" and the method returns. Otherwise
        /// the byte is shown directly as a percentage, e.g. 35 gives "35%", with no
        /// BytesToPercentage conversion. Text and DomainData are always set together.
        /// </summary>
        public void STCSeaValueChanged(byte val)
        {
            RadarHandler handler = SharedModuleManager.RadarHandler;

            MultiButton btnSea = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnSeaClutter");
            if ((btnSea != null))
            {
                if (!handler.IsSeaRangeRiderSet)
                {
                    //according to STC sea cluter mode msg.
                    if (handler.STCSeaMode == (byte)SeaModeEnum.SEA_MODE_HARBOUR || handler.STCSeaMode == (byte)SeaModeEnum.SEA_MODE_AUTOMATIC)
                    {
                        this._seaClutter = btnSea.SliderValue = this.seaAuto;
                        //display "Auto".
                        btnSea.AdditionalButtonText = btnSea.DomainData = LT.Get("Auto");
                        return;
                    }
                    else
                    {
                        //display status message value directly.
                        this._seaClutter = btnSea.SliderValue = val;
                        btnSea.AdditionalButtonText = btnSea.DomainData = string.Format("{0}%", val);
                    }
                }
                else
                {
                    //directly display STC sea message value,but disable manual adjust.
                    //sea mode is range rider mode.
                    this._seaClutter = btnSea.SliderValue = val;
                    btnSea.AdditionalButtonText = btnSea.DomainData = string.Format("{0}%", val);
                }
            }
        }

        #endregion
    }
}
