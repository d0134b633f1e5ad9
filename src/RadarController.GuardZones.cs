/*
 * Runs the guard-zone menu for two radar guard zones and keeps two copies of each zone in step:
 * the UpDownValue controls behind the menu buttons and SharedModuleManager.RadarHandler. Each
 * zone's range, bearing, depth and width follows the same cycle. A ButtonClick handler loads the
 * handler's value into both Value and PreservedValue and selects the zone in _TMng. The matching
 * Adjust handler steps the value and previews it through _TMng. OK or Cancel (AutoClosing forwards
 * to OK) writes the result back to the handler and deselects the zone. Bearing and width are held
 * in the handler at ten times the displayed value.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Geom = Torrimex.Obdatra.Common.Geometry;
using Qty = Torrimex.Obdatra.Common.Quantities;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.Common.UnitConversion.Constants;
using Torrimex.Obdatra.ClientApi;

using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.Applications.Common.MenuController;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Common.PPI;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.Common.Configuration;
using Torrimex.Obdatra.Common.LanguageTranslation;
using Torrimex.Toolkit.LanguageTranslation;

using Torrimex.Obdatra.EventMediator;
using Torrimex.Obdatra.EventMediator.Common;
using Torrimex.Obdatra.EventMediatorInterface;
using Torrimex.Obdatra.EventMediatorPublishableEvents;

using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.VoyageInterface;
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Obdatra.Common.SettingsLoader;

using ALERTSTATUS = Torrimex.Obdatra.SharedLocalModules.ALERTSTATUS;
using ALERTACTIONS = Torrimex.Obdatra.SharedLocalModules.ALERTACTIONS;
using ALERT_NOTIFYCATION_TYPE = Torrimex.Obdatra.SharedLocalModules.ALERT_NOTIFYCATION_TYPE;
using CPAandTCPAinformation = Torrimex.Obdatra.SharedLocalModules.CPAandTCPAinformation;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.Applications.Common.UI;
using Torrimex.Obdatra.Common.UnitConversion.Constants;

namespace Torrimex.Obdatra.Applications.Radar
{
  public sealed partial class RadarController : ControllerBase
  {
    #region Private variables
    private const int BUTTON_DELAY = 2000;

    /// <summary>
    /// Live guard-zone sensitivity in percent; the slider changes it and the radar handler gets it
    /// at once.
    /// </summary>
    private float _sensitivity;
    /// <summary>
    /// Sensitivity at the last OK or init; Cancel restores _sensitivity from this value.
    /// </summary>
    private float _sensetivityPreserve;

    private int _CurrentTargetID;
    private bool _Disposed;
    private Timer headingMarkerRestoreTimer;

    public RadarLocalSettingsLoader _SettingsLoader;
    /// <summary>
    /// Gets guard-zone range, bearing, width and selection changes for preview while a value is
    /// being edited, before the radar handler is updated.
    /// </summary>
    private RadarClientManager _TMng;
    private RadarViewHandler _ViewHandler;
    /// <summary>
    /// View pushed when the monitor-zones panel opens; replaced by a new AppView on each visit.
    /// </summary>
    private AppView _View;

    private bool _RequestToMultyClientsManager = false;
    private UpDownValue _SafeDistance;
    private UpDownValue _SafeTime;
    private NavGridDialog _dialogCancelMARPATargets;
    private NavMessageDialog _dialogCheckingOtherRadarUsers;
    private bool _GZEnabled = false;
    private bool _TTEnabled = false;
    private int _OldSafeTimeInMin = 0;
    private int _OldSafeDistance = 0;

    private float _gain;
    private float _gainPreserve;

    private float _seaClutter;
    private float _seaClutterPreserve;

    private float _FTCLevel;
    private float _FTCLevelPreserve; 

    private SeaModeEnum _seaModePreserve;
    private SeaModeEnum _seaMode;

    private GainModeEnum _gainMode;
    private GainModeEnum _gainModePreserve;


    private UpDownValue _BearingAlignment;
    private UpDownValue _ZeroRangeOffset;

    private byte seaAuto;
    #endregion

    #region Guardzone setup, Zone=0

    /// <summary>
    /// Bearing steps in whole units over 0..360. Width is 1..359, so a zone can never be empty or
    /// cover the full circle.
    /// </summary>
    private void SetGZAngleMinMaxValues()
    {
      int gzFraction = 1;

      _GZ1Azimuth.Min = 0;
      _GZ1Azimuth.Max = 360;
      _GZ1Azimuth.Fraction = gzFraction;

      _GZ2Azimuth.Min = 0;
      _GZ2Azimuth.Max = 360;
      _GZ2Azimuth.Fraction = gzFraction;

      _GZ1Width.Min = gzFraction;    //The angular width of guard zone  must >= 1 and <=359
      _GZ1Width.Max = 359;
      _GZ1Width.Fraction = gzFraction;

      _GZ2Width.Min = gzFraction;
      _GZ2Width.Max = 359;
      _GZ2Width.Fraction = gzFraction;
    }

    /// <summary>
    /// Range limits scale with the current radar range. For example, Range 1000 gives fraction
    /// Convert.ToInt32(5.0)=5, so range steps by 5 from 5 to 1800, and depth starts at 50.
    /// Convert.ToInt32 rounds half to even, so Range 100 gives 0 and Range 300 gives 2.
    /// </summary>
    private void SetGZRangeMinMaxValues()
    {
      RadarHandler radarHandler = SharedModuleManager.RadarHandler;
      double rangeValue = radarHandler.Range;
      // The step size is 0.5% of the radar range, and the same value is reused as the minimum
      // range.
      int fraction = Convert.ToInt32(0.005 * rangeValue);
      _GZ1Range.Limited = true;
      _GZ2Range.Limited = true;

      _GZ1Range.Min = fraction;
      _GZ1Range.Max = Convert.ToInt32(1.8 * rangeValue);
      _GZ1Range.Fraction = fraction;

      _GZ2Range.Min = fraction;
      _GZ2Range.Max = Convert.ToInt32(1.8 * rangeValue);
      _GZ2Range.Fraction = fraction;
      _GZ2Depth.Limited = true;
      _GZ1Depth.Limited = true;
      _GZ1Depth.Min = 10 * fraction;      // GZ depth of zone has to be at least 10*zoneRangeResolution.
      _GZ1Depth.Max = Convert.ToInt32(1.8 * rangeValue);
      _GZ1Depth.Fraction = fraction;

      _GZ2Depth.Min = 10 * fraction;      // GZ depth of zone has to be at least 10*zoneRangeResolution.
      _GZ2Depth.Max = Convert.ToInt32(1.8 * rangeValue);
      _GZ2Depth.Fraction = fraction;
    }

    /// <summary>
    /// Moves zone 1's handler values into the controls. Depth is outer minus inner edge, and
    /// bearing and width are divided by 10; a handler azimuth of 900 shows as 90.
    /// </summary>
    private void SetGZ1Values()
    {
      RadarHandler radarHandler = SharedModuleManager.RadarHandler;

      _GZ1Range.Value = radarHandler.GZ1Range;
      _GZ1Depth.Value = radarHandler.GZ1RangeEnd - radarHandler.GZ1RangeStart;
      _GZ1Azimuth.Value = Convert.ToInt32(radarHandler.GZ1Azimuth / 10);
      _GZ1Width.Value = Convert.ToInt32(radarHandler.GZ1Width / 10);
    }

    /// <summary>
    /// Mirrors SetGZ1Values into PreservedValue, the value the controls return to on Cancel.
    /// </summary>
    private void SetGZ1PresetValues()
    {
      RadarHandler radarHandler = SharedModuleManager.RadarHandler;
      _GZ1Range.PreservedValue = radarHandler.GZ1Range;
      _GZ1Depth.PreservedValue = radarHandler.GZ1RangeEnd - radarHandler.GZ1RangeStart;
      _GZ1Azimuth.PreservedValue = Convert.ToInt32(radarHandler.GZ1Azimuth / 10);
      _GZ1Width.PreservedValue = Convert.ToInt32(radarHandler.GZ1Width / 10);
    }

    /// <summary>
    /// Same mapping as SetGZ1Values, for zone 2's handler values.
    /// </summary>
    private void SetGZ2Values()
    {
      RadarHandler radarHandler = SharedModuleManager.RadarHandler;

      _GZ2Range.Value = radarHandler.GZ2Range;
      _GZ2Depth.Value = radarHandler.GZ2RangeEnd - radarHandler.GZ2RangeStart;
      _GZ2Azimuth.Value = Convert.ToInt32(radarHandler.GZ2Azimuth / 10);
      _GZ2Width.Value = Convert.ToInt32(radarHandler.GZ2Width / 10);
    }

    /// <summary>
    /// Same mapping as SetGZ1PresetValues, for zone 2.
    /// </summary>
    private void SetGZ2PresetValues()
    {
      RadarHandler radarHandler = SharedModuleManager.RadarHandler;

      _GZ2Range.PreservedValue = radarHandler.GZ2Range;
      _GZ2Depth.PreservedValue = radarHandler.GZ2RangeEnd - radarHandler.GZ2RangeStart;
      _GZ2Azimuth.PreservedValue = Convert.ToInt32(radarHandler.GZ2Azimuth / 10);
      _GZ2Width.PreservedValue = Convert.ToInt32(radarHandler.GZ2Width / 10);
    }

    /// <summary>
    /// Initialise all the stored variables for guard zone setup.
    /// </summary>
    private void GuardZoneInit()
    {
      // Limits are set before values, and values before their preserved copies.
      RadarHandler radarHandler = SharedModuleManager.RadarHandler;

      SetGZRangeMinMaxValues();
      SetGZAngleMinMaxValues();
      SetGZ1Values();
      SetGZ2Values();
      SetGZ1PresetValues();
      SetGZ2PresetValues();

      // Live and preserved sensitivity both start from the handler's byte, converted to percent.
      _sensitivity = _sensetivityPreserve = Conversion.BytesToPercentage(radarHandler.GZSensitivity);

      MultiButton btn = _pane.ApplicationMenu.GetButton("MonitorZonesPanel", "btnZoneSensitivity");
      // Without the sensitivity button, the early return also skips the zone setup notifications
      // and the alarm labels below.
      if (btn == null)
      {
        return;
      }
      btn.SliderValue = Conversion.BytesToPercentage(radarHandler.GZSensitivity);
			btn.AdditionalButtonText = btn.SliderValue + btn.SliderSmallTickSuffix;

      // Reports each zone's current on state, edges, azimuth and width, using index 0 for zone 1
      // and 1 for zone 2.
      LocalGZSetupChanged(0, radarHandler.GZ1On, 0, radarHandler.GZ1RangeStart,
                    radarHandler.GZ1RangeEnd, radarHandler.GZ1Azimuth, radarHandler.GZ1Width);

      LocalGZSetupChanged(1, radarHandler.GZ2On, 0, radarHandler.GZ2RangeStart,
                     radarHandler.GZ2RangeEnd, radarHandler.GZ2Azimuth, radarHandler.GZ2Width);

      btn = _pane.ApplicationMenu.GetButton("SetupZone1Panel", "btnAlarm");
      // Alarm setup 0 shows "Enter Zone" and any other value shows "Exit Zone", matching what
      // DoZone1Alarm writes.
      string zoneAlarmString = radarHandler.GuardZone1AlarmSetup == 0 ? "Enter Zone" : "Exit Zone" ;
      if (btn != null)
      {
        btn.SetValue(zoneAlarmString);
      }

      btn = _pane.ApplicationMenu.GetButton("SetupZone2Panel", "btnAlarm");
      zoneAlarmString = radarHandler.GuardZone2AlarmSetup == 0 ? "Enter Zone" : "Exit Zone";
      if (btn != null)
      {
        btn.SetValue(zoneAlarmString);
      }
    }

    /// <summary>
    /// Clears the eight zone controls. The handlers below dereference them without null checks, so
    /// none may run after this.
    /// </summary>
    private void DisposeGuardZoneVariables()
    {
      _GZ1Range = null;
      _GZ1Depth = null;
      _GZ2Range = null;
      _GZ2Depth = null;
      _GZ1Azimuth = null;
      _GZ1Width = null;
      _GZ2Azimuth = null;
      _GZ2Width = null;
    }

    #region Menu Event handlers

    /// <summary>
    /// Publishes NoGZ so no zone counts as current, then pushes a guard-zones view with the
    /// RadarGZIH interaction handler.
    /// </summary>
    private void GoToMonitorZonesPanel(object sender, MultiChangedEventArgs e)
    {
      _pane.ApplicationMenu.SetCurrentPanel("MonitorZonesPanel");

      EventMediatorFacade.Publish(new LocalGZCurrentEventArgs((byte)GuardZoneEnum.NoGZ));
      try
      {
        _View = new AppView("GuardZonesView");
        _View.InteractionHandler = new RadarGZIH();
        _ViewHandler.Push(_View);
      }
      catch (Exception ex)
      {
        // The exception is published and not rethrown, so the panel switch above stays in effect
        // even if the view push fails.
        ExceptionManager.Publish(ex);
      }
    }

    /// <summary>
    /// Opening a zone's setup panel makes it the current zone, turns it on if it is off, and
    /// reloads its controls and their preserved values from the handler.
    /// </summary>
    private void GoToSetupZone1Panel(object sender, MultiChangedEventArgs e)
    {
      _pane.ApplicationMenu.SetCurrentPanel("SetupZone1Panel");
      EventMediatorFacade.Publish(new LocalGZCurrentEventArgs((byte)GuardZoneEnum.Zone1));

      if (SharedModuleManager.RadarHandler.GZ1On != (byte)GZStatus.ON)
      {
        SharedModuleManager.RadarHandler.GZ1On = (byte)GZStatus.ON;
      }

      SetGZ1Values();
      SetGZ1PresetValues();
    }
    
    /// <summary>
    /// Zone 2 version of GoToSetupZone1Panel.
    /// </summary>
    private void GoToSetupZone2Panel(object sender, MultiChangedEventArgs e)
    {
      _pane.ApplicationMenu.SetCurrentPanel("SetupZone2Panel");
      EventMediatorFacade.Publish(new LocalGZCurrentEventArgs((byte)GuardZoneEnum.Zone2));

      if (SharedModuleManager.RadarHandler.GZ2On != (byte)GZStatus.ON)
      {
        SharedModuleManager.RadarHandler.GZ2On = (byte)GZStatus.ON;
      }

      SetGZ2Values();
      SetGZ2PresetValues();
    }
    
    /// <summary>
    /// "On" and "Off" set the state, and any other choice leaves it unchanged. The button label is
    /// then read back from the handler, so it shows the handler's state rather than the request.
    /// </summary>
    private void DoGuardZone1(object sender, MultiChangedEventArgs e)
    {
      switch (e.EventTemplate.DomainData)
      {
        case "On":
          SharedModuleManager.RadarHandler.GZ1On = (byte)GZStatus.ON;
          break;
        case "Off":
          SharedModuleManager.RadarHandler.GZ1On = (byte)GZStatus.OFF;
          break;
        default:
          break;
      }
      
      ((MultiButton)sender).AdditionalButtonText = SharedModuleManager.RadarHandler.GZ1On == (byte)GZStatus.ON
                                                            ? LT.Get("On") : LT.Get("Off");
    }

    /// <summary>
    /// Zone 2 version of DoGuardZone1.
    /// </summary>
    private void DoGuardZone2(object sender, MultiChangedEventArgs e)
    {
      switch (e.EventTemplate.DomainData)
      {
        case "On":
          SharedModuleManager.RadarHandler.GZ2On = (byte)GZStatus.ON;
          break;
        case "Off":
          SharedModuleManager.RadarHandler.GZ2On = (byte)GZStatus.OFF;
          break;
        default:
          break;
      }

      ((MultiButton)sender).AdditionalButtonText = SharedModuleManager.RadarHandler.GZ2On == (byte)GZStatus.ON
                                                            ? LT.Get("On") : LT.Get("Off");
    }

    /// <summary>
    /// Writes to the handler only while the slider is active and the percentage has actually
    /// changed, so repeated events with the same value send nothing.
    /// </summary>
    private void DoGuardZoneSensitivitySlide(object sender, ValueChangedEventArgs e)
    {
      if ((SliderStillActive(e)) && (_sensitivity != e.NewValue))
      {
        _sensitivity = e.NewValue;

        byte sensitivity = Conversion.PercentageToByte(_sensitivity);
        SharedModuleManager.RadarHandler.GZSensitivity = sensitivity;
      }
    }

    /// <summary>
    /// The slider starts at the live value, which may differ from the preserved one after a live
    /// slide.
    /// </summary>
    private void DoStartGZSensitivity(object sender, EventArgs e)
    {
      StartSlider();
      InitSlider((MultiButton)sender, _sensitivity);
    }

    /// <summary>
    /// Drops the live value and writes the preserved percentage back to the handler.
    /// </summary>
    private void DoGuardZoneSensitivityCancel(object sender, EventArgs e)
    {
      CancelSlider();
      _sensitivity = _sensetivityPreserve;

      byte sensitivity = Conversion.PercentageToByte(_sensitivity);
      SharedModuleManager.RadarHandler.GZSensitivity = sensitivity;
    }

    /// <summary>
    /// Commits the live value as the new preserved value. The button text comes from the event's
    /// slider value, not from _sensitivity.
    /// </summary>
    private void DoGuardZoneSensitivityOK(object sender, MultiChangedEventArgs e)
    {
      _sensetivityPreserve = _sensitivity;
      ((MultiButton)sender).AdditionalButtonText = e.EventTemplate.SliderValue.ToString() +
                                              e.EventTemplate.SliderSmallTickSuffix;

      byte sensitivity = Conversion.PercentageToByte(_sensitivity);
      SharedModuleManager.RadarHandler.GZSensitivity = sensitivity;
    }

    /// <summary>
    /// Auto-closing commits exactly as OK does; the same holds for the other AutoClosing handlers.
    /// </summary>
    private void DoZone1AdjustRangeAutoClosing(object sender, EventArgs e)
    {
      DoZone1AdjustRangeOKClick(sender, e);
    }

    private void DoZone1AdjustBearingAutoClosing(object sender, EventArgs e)
    {
      DoZone1AdjustBearingOKClick(sender, e);
    }

    private void DoZone1AdjustDepthAutoClosing(object sender, EventArgs e)
    {
      DoZone1AdjustDepthOKClick(sender, e);
    }

    private void DoZone1AdjustWidthAutoClosing(object sender, EventArgs e)
    {
      DoZone1AdjustWidthOKClick(sender, e);
    }

    #region Zone1 methods

    /// <summary>
    /// Calls SetGZType with index 0: "Sector" passes GuardZoneEnum.Zone1, "Circle" passes
    /// GuardZoneEnum.Zone2, and any other choice does nothing.
    /// </summary>
    private void DoZone1Shape(object sender, MultiChangedEventArgs e)
    {
      switch (e.EventTemplate.DomainData)
      {
        case "Sector":
          SharedModuleManager.RadarHandler.SetGZType((byte)0, GuardZoneEnum.Zone1);
          break;
        case "Circle":
          SharedModuleManager.RadarHandler.SetGZType((byte)0, GuardZoneEnum.Zone2);
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Starts a range edit: the handler's outer range becomes both current and preserved value, and
    /// zone 0 is selected for preview.
    /// </summary>
    private void DoZone1AdjustRangeButtonClick(object sender, EventArgs e)
    {
      _GZ1Range.PreservedValue = _GZ1Range.Value =
              SharedModuleManager.RadarHandler.GZ1Range;

      MultiButton button = sender as MultiButton;
      if (button == null)
        return;

      NauticalFormatProvider nautical = NauticalFormatProvider.Instance;

      button.UpDownValue = string.Format(nautical, "{0:ns.DistanceLarge.+u[0.00]}", _GZ1Range.Value);

      _TMng.SetGZSelection(0, true);
    }

    /// <summary>
    /// OK and Cancel differ only in their first call; both send the resulting edges, inner = Range
    /// - Depth and outer = Range, to preview and handler.
    /// </summary>
    private void DoZone1AdjustRangeCancelClick(object sender, EventArgs e)
    {
      _GZ1Range.Cancel();
      _TMng.GZSetRange(0, _GZ1Range.Value - _GZ1Depth.Value, _GZ1Range.Value);
      _TMng.SetGZSelection(0, false);

      SharedModuleManager.RadarHandler.SetGZ1Range(
            _GZ1Range.Value - _GZ1Depth.Value, _GZ1Range.Value);
    }

    private void DoZone1AdjustRangeOKClick(object sender, EventArgs e)
    {
      _GZ1Range.OK();
      _TMng.GZSetRange(0, _GZ1Range.Value - _GZ1Depth.Value, _GZ1Range.Value);
      _TMng.SetGZSelection(0, false);

      SharedModuleManager.RadarHandler.SetGZ1Range(
            _GZ1Range.Value - _GZ1Depth.Value, _GZ1Range.Value);
    }

    /// <summary>
    /// The minimum is raised to the current depth on each step, so the inner edge Range - Depth
    /// never goes below 0. With depth 50, range stops at 50 and the inner edge sits at 0.
    /// </summary>
    private void DoZone1AdjustRange(object sender, MultiChangedEventArgs e)
    {
      MultiButton button = sender as MultiButton;

      if (button == null)
        return;

      _GZ1Range.Min = _GZ1Depth.Value;

      if (button.DomainData.StartsWith("UP")) { _GZ1Range.Up(); }
      if (button.DomainData.StartsWith("DOWN")) { _GZ1Range.Down(); }

      // Only the preview moves here; the handler changes on OK or Cancel.
      _TMng.GZSetRange(0, _GZ1Range.Value - _GZ1Depth.Value, _GZ1Range.Value);

      NauticalFormatProvider nautical = NauticalFormatProvider.Instance;

      button.UpDownValue = string.Format(nautical, "{0:ns.DistanceLarge.+u[0.00]}", _GZ1Range.Value);
    }

    /// <summary>
    /// The handler's azimuth is divided by 10 for display. The format is relative bearing unless
    /// IsGZ1NothRelative returns true.
    /// </summary>
    private void DoZone1AdjustBearingButtonClick(object sender, EventArgs e)
    {
      _GZ1Azimuth.PreservedValue = _GZ1Azimuth.Value =
              Convert.ToInt32(SharedModuleManager.RadarHandler.GZ1Azimuth / 10);

      MultiButton button = sender as MultiButton;

      if (button == null)
        return;

      NauticalFormatProvider nautical = NauticalFormatProvider.Instance;

      button.UpDownValue =
          (!SharedModuleManager.RadarHandler.IsGZ1NothRelative())
              ? string.Format(nautical, "{0:ns.BearingRel.360+u[000]}", _GZ1Azimuth.Value)
              : string.Format(nautical, "{0:ns.Bearing.Var+u[000]}", _GZ1Azimuth.Value);

      _TMng.SetGZSelection(0, true);
    }

    /// <summary>
    /// The stored azimuth is the control value times 10, for example 90 becomes 900. The preview
    /// gets the unscaled value.
    /// </summary>
    private void DoZone1AdjustBearingCancelClick(object sender, EventArgs e)
    {
      _GZ1Azimuth.Cancel();
      _TMng.GZSetBearing(0, Convert.ToInt16(_GZ1Azimuth.Value));
      _TMng.SetGZSelection(0, false);

      SharedModuleManager.RadarHandler.GZ1Azimuth =
          Convert.ToInt16(_GZ1Azimuth.Value * 10);
    }

    /// <summary>
    /// Commits the bearing: the preview gets the display value and the handler gets ten times it.
    /// </summary>
    private void DoZone1AdjustBearingOKClick(object sender, EventArgs e)
    {
      _GZ1Azimuth.OK();
      _TMng.GZSetBearing(0, Convert.ToInt16(_GZ1Azimuth.Value));
      _TMng.SetGZSelection(0, false);

      SharedModuleManager.RadarHandler.GZ1Azimuth =
          Convert.ToInt16(_GZ1Azimuth.Value * 10);
    }

    /// <summary>
    /// Steps the bearing and previews it; the handler is written only on OK or Cancel.
    /// </summary>
    private void DoZone1AdjustBearing(object sender, MultiChangedEventArgs e)
    {
      MultiButton button = sender as MultiButton;

      if (button == null)
        return;

      if (button.DomainData.StartsWith("UP")) { _GZ1Azimuth.Up(); }
      if (button.DomainData.StartsWith("DOWN")) { _GZ1Azimuth.Down(); }

      _TMng.GZSetBearing(0, Convert.ToInt16(_GZ1Azimuth.Value));

      NauticalFormatProvider nautical = NauticalFormatProvider.Instance;

      button.UpDownValue =
          (!SharedModuleManager.RadarHandler.IsGZ1NothRelative())
              ? string.Format(nautical, "{0:ns.BearingRel.360+u[000]}", _GZ1Azimuth.Value)
              : string.Format(nautical, "{0:ns.Bearing.Var+u[000]}", _GZ1Azimuth.Value);
    }

    /// <summary>
    /// Depth is not stored directly; it is read as the distance between the handler's outer and
    /// inner edges.
    /// </summary>
    private void DoZone1AdjustDepthButtonClick(object sender, EventArgs e)
    {
      _GZ1Depth.PreservedValue = _GZ1Depth.Value =
              SharedModuleManager.RadarHandler.GZ1RangeEnd -
              SharedModuleManager.RadarHandler.GZ1RangeStart;

      MultiButton button = sender as MultiButton;

      if (button == null)
        return;

      NauticalFormatProvider nautical = NauticalFormatProvider.Instance;

      button.UpDownValue = string.Format(nautical, "{0:ns.DistanceLarge.+u[0.00]}", _GZ1Depth.Value);

      _TMng.SetGZSelection(0, true);
    }

    /// <summary>
    /// The range stays fixed and the depth change moves only the inner edge, Range - Depth.
    /// </summary>
    private void DoZone1AdjustDepthCancelClick(object sender, EventArgs e)
    {
      _GZ1Depth.Cancel();
      _TMng.GZSetRange(0, _GZ1Range.Value - _GZ1Depth.Value, _GZ1Range.Value);
      _TMng.SetGZSelection(0, false);

      SharedModuleManager.RadarHandler.SetGZ1Range(
            _GZ1Range.Value - _GZ1Depth.Value, _GZ1Range.Value);
    }

    /// <summary>
    /// Commits the depth by sending the recomputed inner edge and the unchanged outer range to
    /// preview and handler.
    /// </summary>
    private void DoZone1AdjustDepthOKClick(object sender, EventArgs e)
    {
      _GZ1Depth.OK();
      _TMng.GZSetRange(0, _GZ1Range.Value - _GZ1Depth.Value, _GZ1Range.Value);
      _TMng.SetGZSelection(0, false);

      SharedModuleManager.RadarHandler.SetGZ1Range(
            _GZ1Range.Value - _GZ1Depth.Value, _GZ1Range.Value);
    }

    /// <summary>
    /// Limits are recomputed on each step. With range 200 and fraction 5, depth runs from 50 to
    /// 195, so the inner edge stays at least one step beyond 0.
    /// </summary>
    private void DoZone1AdjustDepth(object sender, MultiChangedEventArgs e)
    {
      MultiButton button = sender as MultiButton;

      if (button == null)
        return;
      _GZ1Depth.Min = 10 * _GZ1Range.Fraction;      // GZ depth of zone has to be at least 10*zoneRangeResolution.
      _GZ1Depth.Max = _GZ1Range.Value - _GZ1Range.Fraction;

      if (button.DomainData.StartsWith("UP")) { _GZ1Depth.Up(); }
      if (button.DomainData.StartsWith("DOWN")) { _GZ1Depth.Down(); }

      _TMng.GZSetRange(0, _GZ1Range.Value - _GZ1Depth.Value, _GZ1Range.Value);

      NauticalFormatProvider nautical = NauticalFormatProvider.Instance;

      button.UpDownValue = string.Format(nautical, "{0:ns.DistanceLarge.+u[0.00]}", _GZ1Depth.Value);
    }

    /// <summary>
    /// Width loads like bearing: the handler value is divided by 10 and used as both current and
    /// preserved value.
    /// </summary>
    private void DoZone1AdjustWidthButtonClick(object sender, EventArgs e)
    {
      _GZ1Width.PreservedValue = _GZ1Width.Value = Convert.ToInt32(SharedModuleManager.RadarHandler.GZ1Width / 10);

      MultiButton button = sender as MultiButton;

      if (button == null)
        return;

      NauticalFormatProvider nautical = NauticalFormatProvider.Instance;

      button.UpDownValue =
          (!SharedModuleManager.RadarHandler.IsGZ1NothRelative())
              ? string.Format(nautical, "{0:ns.BearingRel.360+u[000]}", _GZ1Width.Value)
              : string.Format(nautical, "{0:ns.Bearing.Var+u[000]}", _GZ1Width.Value);

      _TMng.SetGZSelection(0, true);
    }

    /// <summary>
    /// Cancel writes the width back like bearing does: the preview gets the display value and the
    /// handler gets ten times it.
    /// </summary>
    private void DoZone1AdjustWidthCancelClick(object sender, EventArgs e)
    {
      _GZ1Width.Cancel();
      _TMng.GZSetWidth(0, Convert.ToInt16(_GZ1Width.Value));
      _TMng.SetGZSelection(0, false);

      SharedModuleManager.RadarHandler.GZ1Width =
          Convert.ToInt16(_GZ1Width.Value * 10);
    }

    /// <summary>
    /// Commits the width the same way, unscaled to the preview and times 10 to the handler.
    /// </summary>
    private void DoZone1AdjustWidthOKClick(object sender, EventArgs e)
    {
      _GZ1Width.OK();
      _TMng.GZSetWidth(0, Convert.ToInt16(_GZ1Width.Value));
      _TMng.SetGZSelection(0, false);

      SharedModuleManager.RadarHandler.GZ1Width =
          Convert.ToInt16(_GZ1Width.Value * 10);
    }

    private void DoZone1AdjustWidth(object sender, MultiChangedEventArgs e)
    {
      MultiButton button = sender as MultiButton;

      if (button == null)
        return;

      // The angle width of the guard zone is [1,359]
      if (button.DomainData.StartsWith("UP")) { if (_GZ1Width.Value == 359) return; _GZ1Width.Up(); }
      // At either bound the handler returns at once, skipping the preview and the label refresh as
      // well as the step.
      if (button.DomainData.StartsWith("DOWN")) { if (_GZ1Width.Value == 1) return; _GZ1Width.Down(); }

      _TMng.GZSetWidth(0, Convert.ToInt16(_GZ1Width.Value));

      NauticalFormatProvider nautical = NauticalFormatProvider.Instance;

      button.UpDownValue =
          (!SharedModuleManager.RadarHandler.IsGZ1NothRelative())
              ? string.Format(nautical, "{0:ns.BearingRel.360+u[000]}", _GZ1Width.Value)
              : string.Format(nautical, "{0:ns.Bearing.Var+u[000]}", _GZ1Width.Value);
    }

    /// <summary>
    /// "Enter Zone" stores 0 and "Exit Zone" stores 1, the values GuardZoneInit reads back into the
    /// labels.
    /// </summary>
    private void DoZone1Alarm(object sender, MultiChangedEventArgs e)
    {
      switch (e.EventTemplate.DomainData)
      {
        case "Enter Zone":
          SharedModuleManager.RadarHandler.GuardZone1AlarmSetup = 0;
          break;
        case "Exit Zone":
          SharedModuleManager.RadarHandler.GuardZone1AlarmSetup = 1;
          break;
        default:
          break;
      }
    }
    #endregion

    #region Zone2 methods

    /// <summary>
    /// Zone 2 auto-closing also forwards to its OK handler, for range, bearing, depth and width
    /// alike.
    /// </summary>
    private void DoZone2AdjustRangeAutoClosing(object sender, EventArgs e)
    {
      DoZone2AdjustRangeOKClick(sender, e);
    }

    private void DoZone2AdjustBearingAutoClosing(object sender, EventArgs e)
    {
      DoZone2AdjustBearingOKClick(sender, e);
    }

    private void DoZone2AdjustDepthAutoClosing(object sender, EventArgs e)
    {
      DoZone2AdjustDepthOKClick(sender, e);
    }

    private void DoZone2AdjustWidthAutoClosing(object sender, EventArgs e)
    {
      DoZone2AdjustWidthOKClick(sender, e);
    }

    /// <summary>
    /// Same mapping as DoZone1Shape, with index 1 passed to SetGZType.
    /// </summary>
    private void DoZone2Shape(object sender, MultiChangedEventArgs e)
    {
      switch (e.EventTemplate.DomainData)
      {
        case "Sector":
          SharedModuleManager.RadarHandler.SetGZType((byte)1, GuardZoneEnum.Zone1);
          break;
        case "Circle":
          SharedModuleManager.RadarHandler.SetGZType((byte)1, GuardZoneEnum.Zone2);
          break;
        default:
          break;
      }
    }
    
    #endregion

    #endregion
    #endregion
  }
}
