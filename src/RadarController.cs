using System;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.Common.ApplicationLayout;
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Toolkit.DisposableBase;

namespace Torrimex.Obdatra.Applications.Radar
{
    /// <summary>
    /// The main controller class for the Radar application
    /// </summary>
    public sealed partial class RadarController : ControllerBase
    {
        private UpDownValue _GZ1Range = new UpDownValue();
        private UpDownValue _GZ1Depth = new UpDownValue();
        private UpDownValue _GZ2Range = new UpDownValue();
        private UpDownValue _GZ2Depth = new UpDownValue();
        private UpDownValue _GZ1Azimuth = new UpDownValue();
        private UpDownValue _GZ1Width = new UpDownValue();
        private UpDownValue _GZ2Azimuth = new UpDownValue();
        private UpDownValue _GZ2Width = new UpDownValue();
        /// <summary>
        /// The panel name starts as "MainPanel".
        /// </summary>
        private string _NotContextCurrentPanelName = "MainPanel";
        private UpDownValue _EBL1 = new UpDownValue();
        private UpDownValue _EBL2 = new UpDownValue();
        private UpDownValue _VRM1 = new UpDownValue();
        private UpDownValue _VRM2 = new UpDownValue();
        private UpDownValue _VectorDuration = new UpDownValue();
        private UpDownValue _HistoryDuration = new UpDownValue();
        private byte gainAuto = 50;                                     // Gain value when radar turned into Transmit mode

        /// <summary>
        /// Initializes an instance of <see cref="RadarController"/>.
        /// </summary>
        public RadarController() { }

        /// <summary>
        /// Initializes an instance of <see cref="RadarController"/>.
        /// </summary>
        /// <param name="pane">An instance of <see cref="RadarPaneForm"/>.</param>
        /// <param name="app">An instance of <see cref="RadarApplication"/>.</param>
        public RadarController(RadarPaneForm pane, RadarApplication app)
        {
            _pane = pane;
            // The timer is a WinForms timer, so Tick runs on the UI thread. It is created and
            // wired before Init runs.
            this.headingMarkerRestoreTimer = new System.Windows.Forms.Timer();
            this.headingMarkerRestoreTimer.Interval = BUTTON_DELAY;
            this.headingMarkerRestoreTimer.Tick += new System.EventHandler(this.headingMarkerRestoreTimer_Tick);
            Init();
        }

        #region Menu Button Handler

        /// <summary>
        /// Handles the Click event of the guard zone 2 range button.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void DoZone2AdjustRangeButtonClick(object sender, System.EventArgs e)
        {
            // PreservedValue is taken before the sender check, so it is the value Cancel returns
            // to even when the sender is not a MultiButton.
            _GZ2Range.PreservedValue = _GZ2Range.Value = SharedModuleManager.RadarHandler.GZ2Range;
            MultiButton btn = sender as MultiButton;
            if (btn == null) return;
            btn.UpDownValue = string.Format(NauticalFormatProvider.Instance, "{0:ns.DistanceLarge.+u[0.00]}", _GZ2Range.Value);
            // The zone stays marked as selected while it is edited; OK and Cancel clear the mark.
            _TMng.SetGZSelection(1, true);
        }

        /// <summary>
        /// Handles the Click event of the guard zone 2 range cancel button.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void DoZone2AdjustRangeCancelClick(object sender, System.EventArgs e)
        {
            // Cancel must still write to _TMng and RadarHandler, because stepping has already
            // moved the preview; resending the restored value brings both back in line.
            _GZ2Range.Cancel();
            // Guard zone 2 is index 1 in _TMng, which counts zones from zero. The radar stores
            // each zone by its inner and outer edge, so start is range minus depth and end is
            // range.
            this._TMng.GZSetRange(1, _GZ2Range.Value - _GZ2Depth.Value, _GZ2Range.Value);
            this._TMng.SetGZSelection(1, false);
            SharedModuleManager.RadarHandler.SetGZ2Range(_GZ2Range.Value - _GZ2Depth.Value, _GZ2Range.Value);

        }

        /// <summary>
        /// Handles the Click event of the guard zone 2 range OK button.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void DoZone2AdjustRangeOKClick(object sender, System.EventArgs e)
        {
            _GZ2Range.OK();
            this._TMng.GZSetRange(1, _GZ2Range.Value - _GZ2Depth.Value, _GZ2Range.Value);
            this._TMng.SetGZSelection(1, false);
            SharedModuleManager.RadarHandler.SetGZ2Range(_GZ2Range.Value - _GZ2Depth.Value, _GZ2Range.Value);
        }

        /// <summary>
        /// Handles the up down buttons of the guard zone 2 range.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="MultiChangedEventArgs"/> instance containing the event data.</param>
        private void DoZone2AdjustRange(object sender, MultiChangedEventArgs e)
        {
            MultiButton btn = sender as MultiButton;
            if (btn == null) return;

            // The range may not drop below the current depth, so range minus depth, the inner
            // edge, never goes negative. Set it before stepping so Down is clamped at once.
            _GZ2Range.Min = _GZ2Depth.Value;

            // If DomainData starts with neither prefix the value does not change, but the preview
            // and label are still refreshed.
            if (btn.DomainData.StartsWith("UP"))
                _GZ2Range.Up();
            if (btn.DomainData.StartsWith("DOWN"))
                _GZ2Range.Down();

            // Stepping only previews the zone through _TMng. RadarHandler is written only on OK or
            // Cancel, which is why both of those handlers push the value again.
            this._TMng.GZSetRange(1, _GZ2Range.Value - _GZ2Depth.Value, _GZ2Range.Value);
            btn.UpDownValue = string.Format(NauticalFormatProvider.Instance, "{0:ns.DistanceLarge.+u[0.00]}", _GZ2Range.Value);
        }

        /// <summary>
        /// Handles the Click event of the guard zone 2 bearing button.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void DoZone2AdjustBearingButtonClick(object sender, System.EventArgs e)
        {
            // RadarHandler keeps azimuth and width in tenths of a degree while the controller
            // works in whole degrees. Example: 1234 reads as 123 and is written back as 1230, so
            // the tenths are lost.
            _GZ2Azimuth.PreservedValue = _GZ2Azimuth.Value = Convert.ToInt32(SharedModuleManager.RadarHandler.GZ2Azimuth / 10);
            MultiButton btn = sender as MultiButton;
            if (btn == null) return;
            bool northRelative = SharedModuleManager.RadarHandler.IsGZ2NothRelative();
            btn.UpDownValue = !northRelative ? string.Format(NauticalFormatProvider.Instance, "{0:ns.BearingRel.360+u[000]}", _GZ2Azimuth.Value) : string.Format(NauticalFormatProvider.Instance, "{0:ns.Bearing.Var+u[000]}", _GZ2Azimuth.Value);
            _TMng.SetGZSelection(1, true);
        }

        /// <summary>
        /// Handles the Click event of the guard zone 2 bearing cancel button.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void DoZone2AdjustBearingCancelClick(object sender, System.EventArgs e)
        {
            _GZ2Azimuth.Cancel();
            this._TMng.GZSetBearing(1, Convert.ToInt16(_GZ2Azimuth.Value));
            this._TMng.SetGZSelection(1, false);
            // Convert.ToInt16 throws OverflowException above 32767 tenths. Whole-degree bearings
            // stay far below that.
            SharedModuleManager.RadarHandler.GZ2Azimuth = (Convert.ToInt16(_GZ2Azimuth.Value * 10));
        }

        /// <summary>
        /// Handles the Click event of the guard zone 2 bearing OK button.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void DoZone2AdjustBearingOKClick(object sender, System.EventArgs e)
        {
            _GZ2Azimuth.OK();
            this._TMng.GZSetBearing(1, Convert.ToInt16(_GZ2Azimuth.Value));
            this._TMng.SetGZSelection(1, false);
            SharedModuleManager.RadarHandler.GZ2Azimuth = (Convert.ToInt16(_GZ2Azimuth.Value * 10));
        }

        /// <summary>
        /// Handles the up down buttons of the guard zone 2 bearing.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="MultiChangedEventArgs"/> instance containing the event data.</param>
        private void DoZone2AdjustBearing(object sender, MultiChangedEventArgs e)
        {
            MultiButton btn = sender as MultiButton;
            if (btn == null) return;

            if (btn.DomainData.StartsWith("UP"))
                _GZ2Azimuth.Up();
            if (btn.DomainData.StartsWith("DOWN"))
                _GZ2Azimuth.Down();

            this._TMng.GZSetBearing(1, Convert.ToInt16(_GZ2Azimuth.Value));
            bool northRelative = SharedModuleManager.RadarHandler.IsGZ2NothRelative();
            btn.UpDownValue = !northRelative ? string.Format(NauticalFormatProvider.Instance, "{0:ns.BearingRel.360+u[000]}", _GZ2Azimuth.Value) : string.Format(NauticalFormatProvider.Instance, "{0:ns.Bearing.Var+u[000]}", _GZ2Azimuth.Value);
        }

        /// <summary>
        /// Handles the Click event of the guard zone 2 depth button.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void DoZone2AdjustDepthButtonClick(object sender, System.EventArgs e)
        {
            // Depth is not stored as such and is derived from the zone edges. Example: start 200
            // and end 500 give a depth of 300.
            _GZ2Depth.PreservedValue = _GZ2Depth.Value = SharedModuleManager.RadarHandler.GZ2RangeEnd - SharedModuleManager.RadarHandler.GZ2RangeStart;
            MultiButton btn = sender as MultiButton;
            if (btn == null) return;
            btn.UpDownValue = string.Format(NauticalFormatProvider.Instance, "{0:ns.DistanceLarge.+u[0.00]}", _GZ2Depth.Value);
            _TMng.SetGZSelection(1, true);
        }

        /// <summary>
        /// Handles the Click event of the guard zone 2 depth cancel button.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void DoZone2AdjustDepthCancelClick(object sender, System.EventArgs e)
        {
            _GZ2Depth.Cancel();
            this._TMng.GZSetRange(1, _GZ2Range.Value - _GZ2Depth.Value, _GZ2Range.Value);
            this._TMng.SetGZSelection(1, false);
            SharedModuleManager.RadarHandler.SetGZ2Range(_GZ2Range.Value - _GZ2Depth.Value, _GZ2Range.Value);
        }

        /// <summary>
        /// Handles the Click event of the guard zone 2 depth OK button.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void DoZone2AdjustDepthOKClick(object sender, System.EventArgs e)
        {
            _GZ2Depth.OK();
            this._TMng.GZSetRange(1, _GZ2Range.Value - _GZ2Depth.Value, _GZ2Range.Value);
            this._TMng.SetGZSelection(1, false);
            SharedModuleManager.RadarHandler.SetGZ2Range(_GZ2Range.Value - _GZ2Depth.Value, _GZ2Range.Value);
        }

        /// <summary>
        /// Handles the up down buttons of the guard zone 2 depth.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="MultiChangedEventArgs"/> instance containing the event data.</param>
        private void DoZone2AdjustDepth(object sender, MultiChangedEventArgs e)
        {
            MultiButton btn = sender as MultiButton;
            if (btn == null) return;

            // Depth is kept between ten range steps and one step short of the range, so the inner
            // edge (range minus depth) stays at least one step above zero. Example: with a
            // fraction of 10 and a range of 500, depth may run from 100 to 490.
            _GZ2Depth.Min = 10 * _GZ2Range.Fraction;
            _GZ2Depth.Max = _GZ2Range.Value - _GZ2Range.Fraction;


            if (btn.DomainData.StartsWith("UP"))
                _GZ2Depth.Up();
            if (btn.DomainData.StartsWith("DOWN"))
                _GZ2Depth.Down();

            this._TMng.GZSetRange(1, _GZ2Range.Value - _GZ2Depth.Value, _GZ2Range.Value);
            btn.UpDownValue = string.Format(NauticalFormatProvider.Instance, "{0:ns.DistanceLarge.+u[0.00]}", _GZ2Depth.Value);
        }

        /// <summary>
        /// Handles the Click event of the guard zone 2 width button.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void DoZone2AdjustWidthButtonClick(object sender, System.EventArgs e)
        {
            _GZ2Width.PreservedValue = _GZ2Width.Value = Convert.ToInt32(SharedModuleManager.RadarHandler.GZ2Width / 10);
            MultiButton btn = sender as MultiButton;
            if (btn == null) return;
            bool northRelative = SharedModuleManager.RadarHandler.IsGZ2NothRelative();
            btn.UpDownValue = !northRelative ? string.Format(NauticalFormatProvider.Instance, "{0:ns.BearingRel.360+u[000]}", _GZ2Width.Value) : string.Format(NauticalFormatProvider.Instance, "{0:ns.Bearing.Var+u[000]}", _GZ2Width.Value);
            _TMng.SetGZSelection(1, true);
        }

        /// <summary>
        /// Handles the Click event of the guard zone 2 width cancel button.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void DoZone2AdjustWidthCancelClick(object sender, System.EventArgs e)
        {
            _GZ2Width.Cancel();
            this._TMng.GZSetWidth(1, Convert.ToInt16(_GZ2Width.Value));
            this._TMng.SetGZSelection(1, false);
            SharedModuleManager.RadarHandler.GZ2Width = (Convert.ToInt16(_GZ2Width.Value * 10));
        }

        /// <summary>
        /// Handles the Click event of the guard zone 2 width OK button.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void DoZone2AdjustWidthOKClick(object sender, System.EventArgs e)
        {
            _GZ2Width.OK();
            this._TMng.GZSetWidth(1, Convert.ToInt16(_GZ2Width.Value));
            this._TMng.SetGZSelection(1, false);
            SharedModuleManager.RadarHandler.GZ2Width = (Convert.ToInt16(_GZ2Width.Value * 10));
        }

        /// <summary>
        /// Handles the up down buttons of the guard zone 2 width.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="MultiChangedEventArgs"/> instance containing the event data.</param>
        private void DoZone2AdjustWidth(object sender, MultiChangedEventArgs e)
        {
            MultiButton btn = sender as MultiButton;
            if (btn == null) return;

            // The same UP/DOWN test as for range and bearing, with the circle limit checked first.
            if (btn.DomainData.StartsWith("UP"))
            {
                // Width is kept between 1 and 359, because 360 marks a full circle and disables
                // the bearing and width buttons. At either limit the handler returns before
                // updating the preview or the label.
                if (_GZ2Width.Value == 359) { return; }
                _GZ2Width.Up();
            }
            if (btn.DomainData.StartsWith("DOWN"))
            {
                if (_GZ2Width.Value == 1) { return; }
                _GZ2Width.Down();
            }

            this._TMng.GZSetWidth(1, Convert.ToInt16(_GZ2Width.Value));
            bool northRelative = SharedModuleManager.RadarHandler.IsGZ2NothRelative();
            btn.UpDownValue = !northRelative ? string.Format(NauticalFormatProvider.Instance, "{0:ns.BearingRel.360+u[000]}", _GZ2Width.Value) : string.Format(NauticalFormatProvider.Instance, "{0:ns.Bearing.Var+u[000]}", _GZ2Width.Value);
        }

        private void DoZone2Alarm(object sender, MultiChangedEventArgs e)
        {
            switch (e.EventTemplate.DomainData)
            {
                case "Enter Zone":
                    // 0 means alarm on entry and 1 means alarm on exit, the same mapping
                    // GZAlarmsReceived uses for type. Any other DomainData leaves the setting
                    // unchanged.
                    SharedModuleManager.RadarHandler.GuardZone2AlarmSetup = 0;
                    break;
                case "Exit Zone":
                    SharedModuleManager.RadarHandler.GuardZone2AlarmSetup = 1;
                    break;
            }
        }
        /// <summary>
        /// Changes the Range and depth values displayed for Guard Zone 1 or 2 panel
        /// </summary>
        /// <param name="panelName"></param>
        private void ChangeGZRangeDisplayedValue(string panelName)
        {
            RadarHandler radarHandler = SharedModuleManager.RadarHandler;
            MultiButton button = _pane.ApplicationMenu.GetButton(panelName, "btnAdjustRange");
            int range = panelName == "SetupZone1Panel" ? radarHandler.GZ1RangeEnd : radarHandler.GZ2RangeEnd;

            int depth = panelName == "SetupZone1Panel" ? radarHandler.GZ1RangeEnd - radarHandler.GZ1RangeStart : radarHandler.GZ2RangeEnd - radarHandler.GZ2RangeStart;

            

            if (button != null)
            {
                button.UpDownValue = string.Format(NauticalFormatProvider.Instance, "{0:ns.DistanceLarge.+u[0.00]}", range);
                button.SetValue(string.Format(NauticalFormatProvider.Instance, "{0:ns.DistanceLarge.+u[0.00]}", range));
            }

            button = _pane.ApplicationMenu.GetButton(panelName, "btnAdjustDepth");
            if (button != null)
            {
                button.UpDownValue = string.Format(NauticalFormatProvider.Instance, "{0:ns.DistanceLarge.+u[0.00]}", depth);
                button.SetValue(string.Format(NauticalFormatProvider.Instance, "{0:ns.DistanceLarge.+u[0.00]}", depth));
            }
        }

        public void GZAlarmsReceived(int id, int type)
        {
            // Zone ids count from zero, so id 0 is guard zone 1. A type of 0 shows "Enter Zone"
            // and any other value shows "Exit Zone".
            string panel_name = id == 0 ? "SetupZone1Panel" : "SetupZone2Panel";
            MultiButton button = _pane.ApplicationMenu.GetButton(panel_name, "btnAlarm");
            MultiButton.SetValue(button, type == 0 ? "Enter Zone" : "Exit Zone");
        }

        public void LocalGZSetupChanged(byte zoneId, byte on, int northRel, int rangeStart, int rangeEnd, short azimuth, short width)
        {

            // Both zones are refreshed whatever zoneId says; the buttons below are then filled
            // only for the panel of zoneId.
            SetGZ1Values();
            SetGZ2Values();

            bool north_relative = northRel == (int)GuardZoneAngleMode.NorthRelative;
            string panel_name = zoneId == 0 ? "SetupZone1Panel" : "SetupZone2Panel";
            // Width arrives in tenths. When it rounds to a full 360 degrees the zone is a circle;
            // any other value gives a sector. Example: 3596 rounds to 360 and gives a circle,
            // while 3594 rounds to 359 and gives a sector.
            double azi_width = Math.Round(width / 10.0, MidpointRounding.AwayFromZero) == 360 ? 360 : width % 360;

            MultiButton button = _pane.ApplicationMenu.GetButton(panel_name, "btnAdjustRange");
            String rangeDistString = string.Format(NauticalFormatProvider.Instance, "{0:ns.DistanceLarge.+u[0.00]}", Convert.ToInt32(rangeEnd));
            
            if (button != null)
            {
                button.UpDownValue = rangeDistString;
                button.SetValue(rangeDistString);
            }
            button = _pane.ApplicationMenu.GetButton(panel_name, "btnAdjustDepth");
            String depthRangeDistString = string.Format(NauticalFormatProvider.Instance, "{0:ns.DistanceLarge.+u[0.00]}", rangeEnd - rangeStart);
            if (button != null)
            {
                button.UpDownValue = depthRangeDistString;
                button.SetValue(depthRangeDistString);
            }
            button = _pane.ApplicationMenu.GetButton(panel_name, "btnAdjustBearing");
            // A circular zone has no bearing, so the button is disabled and its extra text is
            // cleared.
            if (azi_width == 360)
            {
                button.State = ButtonState.Disabled;
                button.AdditionalButtonText = string.Empty;
            }
            else
            {
                button.State = ButtonState.Enabled;
                double cur_azi = azimuth / 10.0;
                String curAziString = !north_relative ? string.Format(NauticalFormatProvider.Instance, "{0:ns.BearingRel.360+u[000]}", cur_azi) : string.Format(NauticalFormatProvider.Instance, "{0:ns.Bearing.Var+u[000]}", cur_azi);
                if (button != null)
                {
                    button.UpDownValue = curAziString;
                    button.SetValue(curAziString);
                }
            }

            button = _pane.ApplicationMenu.GetButton(panel_name, "btnAdjustWidth");
            // Width means nothing for a circle either, so this button follows the same rule as the
            // bearing button.
            if (azi_width == 360)
            {
                button.State = ButtonState.Disabled;
                button.AdditionalButtonText = string.Empty;
            }
            else
            {
                button.State = ButtonState.Enabled;
                double azi_width_buttptn = width / 10.0;
                String aziWidthButtonString = !north_relative ? string.Format(NauticalFormatProvider.Instance, "{0:ns.BearingRel.360+u[000]}", azi_width_buttptn) : string.Format(NauticalFormatProvider.Instance, "{0:ns.Bearing.Var+u[000]}", azi_width_buttptn);
                if (button != null)
                {
                    button.UpDownValue = aziWidthButtonString;
                    button.SetValue(aziWidthButtonString);
                }
            }
            button = _pane.ApplicationMenu.GetButton(panel_name, "btnZoneShape");
            String zoneShapeString = azi_width == 360.0 ? "Circle" : "Sector";
            if (button != null)
            {
                button.SetValue(zoneShapeString);
            }
            string on_off_button_name = zoneId == 0 ? "btnGuardZone1" : "btnGuardZone2";
            button = _pane.ApplicationMenu.GetButton("MonitorZonesPanel", on_off_button_name);
            // Any on value other than GZStatus.ON shows as Off.
            String guardZoneString = on == (byte)GZStatus.ON ? "On" : "Off";
            if (button != null)
            {
                button.SetValue(guardZoneString);
            }
        }

        public void GZSensetivityChanged(byte val)
        {
            // The sensitivity is cached even when the menu has no matching button.
            _sensitivity = val;
            MultiButton button = _pane.ApplicationMenu.GetButton("MonitorZonesPanel", "btnZoneSensitivity");
            if (button != null)
            {
                button.SliderValue = (float)val;
                button.AdditionalButtonText = string.Format("{0}%", val);
            }
        }
       private void ChangeSafeZoneValues(int distanceInM)
        {
            MultiButton button = _pane.ApplicationMenu.GetButton("MARPAOptionsPanel", "btnSafeDistance");
            if (button == null) return;

            Distance safeDistance = Distance.Meters(distanceInM);
            NauticalFormatProvider provider = NauticalFormatProvider.Instance;
            IUnitConversionInformation unitInfo = provider.GetUnitInfo("DistanceLarge");
            // The slider scale follows the current large-distance unit. Kilometres get twice the
            // range and step, since a kilometre is shorter than a nautical or statute mile. An
            // unknown unit falls back to nautical miles.
            switch (unitInfo.CurrentDisplayUnit)
            {
                case "NauticalMiles":
                    button.SliderMaximum = 10;
                    button.SliderLargeChange = button.SliderSmallTickFrequency = 1;
                    button.SliderSmallChange = 0.1f;
                    button.SliderValue = (float)safeDistance.InNM;
                    break;
                case "Kilometers":
                    button.SliderMaximum = 20;
                    button.SliderLargeChange = button.SliderSmallTickFrequency = 2;
                    button.SliderSmallChange = 0.2f;
                    button.SliderValue = (float)safeDistance.InKM;
                    break;
                case "Miles":
                    button.SliderMaximum = 10;
                    button.SliderLargeChange = button.SliderSmallTickFrequency = 1;
                    button.SliderSmallChange = 0.1f;
                    button.SliderValue = (float)safeDistance.InSM;
                    break;
                default:
                    button.SliderMaximum = 10;
                    button.SliderLargeChange = button.SliderSmallTickFrequency = 1;
                    button.SliderSmallChange = 0.1f;
                    button.SliderValue = (float)safeDistance.InNM;
                    break;
            }
            button.SliderSmallTickSuffix = unitInfo.CurrentDisplayUnitDisplayString;
            // The text is formatted from the metre value, so the label and DomainData follow the
            // current unit whatever the slider scale is.
            button.AdditionalButtonText = button.DomainData = string.Format(NauticalFormatProvider.Instance, "{0:ns.DistanceLarge.+u[#0.##]}", distanceInM);
        }
       public void OnDistanceLargeUnitsChanged(string MeasurementType)
        {
            // Labels are rebuilt from the values stored in RadarHandler, not from the values being
            // edited, so a change of units shows what is actually set.
            ChangeGZRangeDisplayedValue("SetupZone1Panel");
            ChangeGZRangeDisplayedValue("SetupZone2Panel");
            ChangeSafeZoneValues(SharedModuleManager.RadarTargetHandler.DangerZoneInM);
        }
        public void OnBearingUnitsChanged(string MeasurementType)
        {
            string[] zonsNames = new string[] { "SetupZone1Panel", "SetupZone2Panel" };
            NauticalFormatProvider srcProvider = NauticalFormatProvider.Instance;
            foreach (string zoneName in zonsNames)
            {
                bool north_relative;
                if (zoneName == "SetupZone1Panel")
                    north_relative = SharedModuleManager.RadarHandler.IsGZ1NothRelative();
                else
                    north_relative = SharedModuleManager.RadarHandler.IsGZ2NothRelative();
                
                MultiButton button = _pane.ApplicationMenu.GetButton(zoneName, "btnAdjustBearing");
                // These are the cached whole-degree values, not the tenths held by RadarHandler.
                int aziValue;
                if (zoneName == "SetupZone1Panel")
                    aziValue = _GZ1Azimuth.Value;
                else
                    aziValue = _GZ2Azimuth.Value;

                // Bearings relative to the ship use the relative format, and north-relative
                // bearings use the true or magnetic bearing format.
                String aziValueString = !north_relative ? string.Format(srcProvider, "{0:ns.BearingRel.360+u[000]}", aziValue) : string.Format(srcProvider, "{0:ns.Bearing.Var+u[000]}", aziValue);


                if (button != null)
                {
                    button.UpDownValue = aziValueString;
                    button.SetValue(aziValueString);
                }
                
                button = _pane.ApplicationMenu.GetButton(zoneName, "btnAdjustWidth");
                int width;
                if (zoneName == "SetupZone1Panel")
                    width = _GZ1Width.Value;
                else
                    width = _GZ2Width.Value;
                // Here 360 is compared in whole degrees, with no rounding, unlike
                // LocalGZSetupChanged.
                if (width == 360)
                {
                    button.State = ButtonState.Disabled;
                    button.AdditionalButtonText = string.Empty;
                }
                else
                {
                    button.State = ButtonState.Enabled;
                    String widthString = !north_relative ? string.Format(srcProvider, "{0:ns.BearingRel.360+u[000]}", width) : string.Format(srcProvider, "{0:ns.Bearing.Var+u[000]}", width);
                    if (button != null)
                    {
                        button.UpDownValue = widthString;
                        button.SetValue(widthString);
                    }
                }
            }
        }

        public void ChangeFractionForGZ()
        {
            // A new step size changes the range and depth limits, so they are worked out again.
            SetGZRangeMinMaxValues();
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, 
        /// or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (_Disposed)
            {
                return;
            }

            // The flag is set before any clean-up, so a second or re-entrant call returns at once
            // and _TMng is not disposed twice.
            _Disposed = true;

            if (_SettingsLoader != null)
            {
                _SettingsLoader.Dispose();
                _SettingsLoader = null;
            }

            _SafeDistance = null;
            _SafeTime = null;
            _VectorDuration = null;

            _TMng.Dispose();
            _TMng = null;


            DisposeGuardZoneVariables();

            DisposeAdjustRadarVariables();

            if (_dialogCancelMARPATargets != null)
            {
                // The handler is detached before the dialog is disposed, so the dialog keeps no
                // reference to this controller.
                _dialogCancelMARPATargets.GridRowSelected -= _dialogCancelMARPATargets_GridRowSelected;
                _dialogCancelMARPATargets.Dispose();
                _dialogCancelMARPATargets = null;
            }

            if (_dialogCheckingOtherRadarUsers != null)
            {
                _dialogCheckingOtherRadarUsers.Dispose();
                _dialogCheckingOtherRadarUsers = null;
            }
            // The base class is disposed last, after every member owned here has been released.
            base.Dispose(disposing);
        }

        #endregion
    }
}
