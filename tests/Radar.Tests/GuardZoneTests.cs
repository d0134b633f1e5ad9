using System;
using System.Drawing;
using Torrimex.Obdatra.Applications.Radar;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Xunit;
using ButtonState = Torrimex.Obdatra.Common.UI.ButtonState;

namespace Radar.Tests
{
    public class GuardZoneTests
    {
        private const string Setup1 = "SetupZone1Panel";

        /// <summary>The window with the radar transmitting at its factory settings (3 NM: range steps of 28 m), on the guard zones panel.</summary>
        private static RadarWindow OpenGuardZones()
        {
            var radar = new RadarWindow();
            SharedModuleManager.RadarHandler.ResetToTheFactoryDefaultSetting();
            radar.Transmit();
            radar.Click("MainPanel", "btnGoToGuardZonesPanel");
            return radar;
        }

        /// <summary>Opens a button's stepper, steps it and finishes with OK, Cancel or closing it.</summary>
        private static void Adjust(RadarWindow radar, string panel, string button, bool up, int steps, Action<MultiButton> finish)
        {
            MultiButton b = radar.Button(panel, button);
            b.PerformClick();
            for (int i = 0; i < steps; i++)
            {
                b.Step(up);
            }
            finish(b);
            RadarWindow.Pump();
        }

        /// <summary>The pixel where the canvas shows a point at a true bearing and distance from own ship.</summary>
        private static Point At(RadarWindow radar, double bearing, double meters)
        {
            GlobePoint p = GlobeCalc.Instance(Curve.Rhumb).Travel(radar.Canvas.VesselPosition, Angle.Deg(bearing), Distance.Meters(meters));
            return radar.Canvas.GetContext().ToDev(p);
        }

        [Fact]
        public void GuardZonesWorkFromTheMenuAndTheCanvas()
        {
            using (RadarWindow radar = OpenGuardZones())
            {
                RadarHandler handler = SharedModuleManager.RadarHandler;
                GuardZoneListSymbol zones = radar.Shape<GuardZoneListSymbol>("GuardZones");
                Assert.Equal("MonitorZonesPanel", radar.Menu.CurrentPanelName);

                radar.Choose("MonitorZonesPanel", "btnGuardZone1", "On");
                radar.Choose("MonitorZonesPanel", "btnGuardZone2", "On");
                radar.Choose("MonitorZonesPanel", "btnGuardZone2", "Off");
                Assert.Equal(1, handler.GZ1On);
                Assert.True(zones.GetGuardZone(0).On);
                Assert.False(zones.GetGuardZone(1).On);

                MultiButton sensitivity = radar.Button("MonitorZonesPanel", "btnZoneSensitivity");
                sensitivity.PerformClick();
                Assert.Equal(50, sensitivity.SliderValue);
                sensitivity.Slide(80);
                sensitivity.PressCancel();
                Assert.Equal("50%", sensitivity.AdditionalButtonText);
                sensitivity.PerformClick();
                sensitivity.Slide(70);
                sensitivity.PressOK();
                Assert.Equal(70, (int)Conversion.BytesToPercentage(handler.GZSensitivity));
                Assert.Equal("70%", sensitivity.AdditionalButtonText);

                radar.Click("MonitorZonesPanel", "btnGoToSetupZone1Panel");
                Adjust(radar, Setup1, "btnAdjustRange", true, 2, b => b.PressOK());
                Adjust(radar, Setup1, "btnAdjustBearing", true, 10, b => b.PressCancel());
                Adjust(radar, Setup1, "btnAdjustBearing", true, 10, b => b.CloseEditor());
                Adjust(radar, Setup1, "btnAdjustDepth", false, 2, b => b.PressOK());
                Adjust(radar, Setup1, "btnAdjustWidth", false, 5, b => b.PressOK());
                Assert.Equal(1852 + 56, handler.GZ1RangeEnd);
                Assert.Equal(926 - 56, handler.GZ1RangeEnd - handler.GZ1RangeStart);
                Assert.Equal(100, handler.GZ1Azimuth);
                Assert.Equal(550, handler.GZ1Width);
                Assert.Equal("1.03 NM", radar.Button(Setup1, "btnAdjustRange").AdditionalButtonText);
                Assert.Equal("010°", radar.Button(Setup1, "btnAdjustBearing").AdditionalButtonText);
                Assert.Equal(55.0, zones.GetGuardZone(0).Width);

                radar.Choose(Setup1, "btnZoneShape", "Circle");
                Assert.Equal(3600, handler.GZ1Width);
                Assert.Equal(ButtonState.Disabled, radar.Button(Setup1, "btnAdjustBearing").State);
                radar.Choose(Setup1, "btnZoneShape", "Sector");
                Assert.Equal(550, handler.GZ1Width);
                radar.Choose(Setup1, "btnAlarm", "Exit Zone");
                Assert.Equal(1, handler.GuardZone1AlarmSetup);

                // drag zone 1 by its middle (bearing 10° off the heading of 45°) to 100° at 2000 m
                double middle = (handler.GZ1RangeStart + handler.GZ1RangeEnd) / 2.0;
                radar.Drag(At(radar, 55, middle), At(radar, 100, 2000));
                Assert.InRange(handler.GZ1Azimuth, 545, 555);
                Assert.InRange((handler.GZ1RangeStart + handler.GZ1RangeEnd) / 2.0, 1970, 2030);

                // the empty canvas's context menu places zone 2 at the clicked point
                radar.ClickAt(At(radar, 200, 1852));
                Assert.Equal("ContextPanel", radar.Menu.CurrentPanelName);
                radar.Click("ContextPanel", "btnPlaceGuardZone2");
                Assert.Equal(1, handler.GZ2On);
                Assert.InRange(handler.GZ2Azimuth, 1545, 1555);
                Assert.InRange((handler.GZ2RangeStart + handler.GZ2RangeEnd) / 2.0, 1822, 1882);
                Assert.True(zones.GetGuardZone(1).On);
                Assert.Equal(Setup1, radar.Menu.CurrentPanelName);
            }
        }
    }
}
