/*
 * Exercises the radar's two guard zones through the guard zones menu, the setup zone 1 panel and
 * mouse actions on the canvas. Results are read both from RadarHandler's GZ1 and GZ2 fields and
 * from the GuardZoneListSymbol shape. The handler keeps ranges in metres and azimuth and width in
 * tenths of a degree, the azimuth being the sector's middle measured from the heading, while the
 * shape's RadarGuardZone reports degrees. With the heading of 45° seen here, a true bearing of 55°
 * is stored as 100. OpenGuardZones resets the shared handler, and At turns a true bearing and
 * distance into the canvas pixel used for clicks and drags.
 */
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
            // Resetting the shared handler gives the zone defaults that the step counts in
            // GuardZonesWorkFromTheMenuAndTheCanvas start from.
            SharedModuleManager.RadarHandler.ResetToTheFactoryDefaultSetting();
            radar.Transmit();
            radar.Click("MainPanel", "btnGoToGuardZonesPanel");
            return radar;
        }

        /// <summary>Opens a button's stepper, steps it and finishes with OK, Cancel or closing it.</summary>
        private static void Adjust(RadarWindow radar, string panel, string button, bool up, int steps, Action<MultiButton> finish)
        {
            // PerformClick opens the button's editor; the steps themselves are not pumped, only
            // the final OK, Cancel or close is, so the handler and texts are settled when the
            // caller reads them.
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
            // Travels along a rhumb line from the canvas's vessel position, then maps the point
            // with the canvas's current context, so the pixel follows the present orientation and
            // range.
            GlobePoint p = GlobeCalc.Instance(Curve.Rhumb).Travel(radar.Canvas.VesselPosition, Angle.Deg(bearing), Distance.Meters(meters));
            return radar.Canvas.GetContext().ToDev(p);
        }

        [Fact]
        public void GuardZonesWorkFromTheMenuAndTheCanvas()
        {
            // Created before the window so it records everything the test triggers; it is disposed
            // before Text is read.
            var published = new PublishedErrors();
            using (RadarWindow radar = OpenGuardZones())
            {
                RadarHandler handler = SharedModuleManager.RadarHandler;
                GuardZoneListSymbol zones = radar.Shape<GuardZoneListSymbol>("GuardZones");
                Assert.Equal("MonitorZonesPanel", radar.Menu.CurrentPanelName);

                radar.Choose("MonitorZonesPanel", "btnGuardZone1", "On");
                radar.Choose("MonitorZonesPanel", "btnGuardZone2", "On");
                radar.Choose("MonitorZonesPanel", "btnGuardZone2", "Off");
                // Turning zone 2 on and then off leaves only zone 1 on, in both the handler flag
                // and the shape.
                Assert.Equal(1, handler.GZ1On);
                Assert.True(zones.GetGuardZone(0).On);
                Assert.False(zones.GetGuardZone(1).On);

                MultiButton sensitivity = radar.Button("MonitorZonesPanel", "btnZoneSensitivity");
                sensitivity.PerformClick();
                Assert.Equal(50, sensitivity.SliderValue);
                sensitivity.Slide(80);
                // Cancel drops the slid 80 and keeps 50 %; after OK the handler holds the
                // sensitivity as a byte, read back here as a percentage.
                sensitivity.PressCancel();
                Assert.Equal("50%", sensitivity.AdditionalButtonText);
                sensitivity.PerformClick();
                sensitivity.Slide(70);
                sensitivity.PressOK();
                Assert.Equal(70, (int)Conversion.BytesToPercentage(handler.GZSensitivity));
                Assert.Equal("70%", sensitivity.AdditionalButtonText);

                radar.Click("MonitorZonesPanel", "btnGoToSetupZone1Panel");
                // Worked through: two range steps of 28 m move the outer edge from 1852 to 1908 m,
                // shown as 1.03 NM. The first ten bearing steps are cancelled and the next ten
                // closed, which keeps them, giving 100 tenths, shown as 010°. Two depth steps down
                // give 926 - 56 m, and five width steps down give 600 - 50 = 550 tenths, 55° in
                // the shape.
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

                // Circle stores a full 3600 width and disables the bearing button; going back to
                // Sector restores the earlier 550.
                radar.Choose(Setup1, "btnZoneShape", "Circle");
                Assert.Equal(3600, handler.GZ1Width);
                Assert.Equal(ButtonState.Disabled, radar.Button(Setup1, "btnAdjustBearing").State);
                radar.Choose(Setup1, "btnZoneShape", "Sector");
                Assert.Equal(550, handler.GZ1Width);
                radar.Choose(Setup1, "btnAlarm", "Exit Zone");
                // Exit Zone is stored as alarm setup 1.
                Assert.Equal(1, handler.GuardZone1AlarmSetup);

                // drag zone 1 by its middle (bearing 10° off the heading of 45°) to 100° at 2000 m
                double middle = (handler.GZ1RangeStart + handler.GZ1RangeEnd) / 2.0;
                // Grabbing the middle moves the whole zone rather than one edge: true 100° is 55°
                // off the heading, stored as about 550, and the middle lands near 2000 m.
                radar.Drag(At(radar, 55, middle), At(radar, 100, 2000));
                Assert.InRange(handler.GZ1Azimuth, 545, 555);
                Assert.InRange((handler.GZ1RangeStart + handler.GZ1RangeEnd) / 2.0, 1970, 2030);

                // the empty canvas's context menu places zone 2 at the clicked point
                radar.ClickAt(At(radar, 200, 1852));
                // On ContextPanel, placing zone 2 turns it on with its middle at the clicked
                // point: true 200° is 155° off the heading, about 1550 tenths, near 1852 m. The
                // menu then shows the setup zone 1 panel.
                Assert.Equal("ContextPanel", radar.Menu.CurrentPanelName);
                radar.Click("ContextPanel", "btnPlaceGuardZone2");
                Assert.Equal(1, handler.GZ2On);
                Assert.InRange(handler.GZ2Azimuth, 1545, 1555);
                Assert.InRange((handler.GZ2RangeStart + handler.GZ2RangeEnd) / 2.0, 1822, 1882);
                Assert.True(zones.GetGuardZone(1).On);
                Assert.Equal(Setup1, radar.Menu.CurrentPanelName);
            }
            published.Dispose();
            Assert.Equal(string.Empty, published.Text);
        }

        [Fact]
        public void ReleasingAnOverlapAwayFromTheZonesLeavesTheNextDragWorking()
        {
            // Zone 1 spans 926 to 1852 m and -30° to 30° of the heading, zone 2 spans 1000 to 2000
            // m and 310° to 350°. The first drag starts at 340° off the heading (true 25°), 1400
            // m, inside both, and ends at 180°, outside both. The second drag grabs VRM 1 on its
            // ring and must still carry it to about 3000 m.
            using (var radar = new RadarWindow())
            {
                RadarHandler handler = SharedModuleManager.RadarHandler;
                radar.Transmit();
                radar.Click("MainPanel", "btnGoToRangeBearingPanel");
                radar.Click("RangeBearingPanel", "btnGoToVRMEBL1Panel");
                radar.Choose("VRMEBL1Panel", "btnVRMEBL1", "On");
                radar.Click("MainPanel", "btnGoToGuardZonesPanel");
                handler.SetGuardZone(0, 0, 926, 1852, 0, 600);
                handler.SetGuardZone(1, 0, 1000, 2000, 3300, 400);
                handler.GZ1On = 1;
                handler.GZ2On = 1;

                radar.Drag(At(radar, 25, 1400), At(radar, 225, 1000));
                radar.Drag(At(radar, 135, radar.Canvas.VRM1DistanceInM), At(radar, 135, 3000));
                Assert.InRange(radar.Canvas.VRM1DistanceInM, 2900, 3100);
            }
        }

        [Fact]
        public void SteppingAZoneKeepsItsWidthAndInnerEdgeWithinLimits()
        {
            using (RadarWindow radar = OpenGuardZones())
            {
                // A 356° sector from 100 to 600 m, close to the width limits.
                SharedModuleManager.RadarHandler.SetGuardZone(0, 0, 100, 600, 0, 3560);
                radar.Click("MonitorZonesPanel", "btnGoToSetupZone1Panel");
                GuardZoneListSymbol zones = radar.Shape<GuardZoneListSymbol>("GuardZones");
                RadarGuardZone zone = zones.GetGuardZone(0);

                // As the asserts show, SetWidth(false) widens and SetWidth(true) narrows; three
                // widening steps stop at 358° and 200 narrowing steps at 2°.
                for (int i = 0; i < 3; i++) zones.SetWidth(false);
                Assert.Equal(358.0, zone.Width);
                for (int i = 0; i < 200; i++) zones.SetWidth(true);
                Assert.Equal(2.0, zone.Width);
                // Stepping the outer edge down stops once the inner edge reaches own ship at 0 m,
                // so the 500 m depth is kept.
                for (int i = 0; i < 200; i++) zones.SetOuter(false);
                Assert.Equal(new[] { 0.0, 500.0 }, new[] { zone.Inner, zone.Outer });
            }
        }

        [Fact]
        public void ANorthRelativeZoneIsDrawnAtItsTrueBearingHeadUp()
        {
            using (RadarWindow radar = OpenGuardZones())
            {
                radar.Choose("OrientationPanel", "btnOrientation", "HeadUp");
                // With argument 1 and a head-up picture, the asserts expect the sector around true
                // 0°, containing true 0° and not true 45°, the heading, so this zone does not turn
                // with the heading.
                SharedModuleManager.RadarHandler.SetGuardZone(0, 1, 926, 1852, 0, 600);
                SharedModuleManager.RadarHandler.GZ1On = 1;
                GuardZoneSymbol zone = radar.Shape<GuardZoneListSymbol>("GuardZones").GetGuardZoneSymbol(0);
                // The path is disposed once its visibility checks are done.
                using (var path = zone.GetGuardPath((RadarGlobeContext)radar.Canvas.GetContext()))
                {
                    Assert.True(path.IsVisible(At(radar, 0, 1400)));
                    Assert.False(path.IsVisible(At(radar, 45, 1400)));
                }
            }
        }

        /// <summary>
        /// Worked limits at the 3 NM default (5556 m, 28 m steps). 9950 + 28 = 9978, and one more
        /// step would pass 1.8 × 5556 ≈ 10001. The inner edge of 84 m reaches 0 after three steps,
        /// so the outer edge ends at 1000 - 84 = 916. A depth of 352 drops two steps to 296, since
        /// a third, 268, is under ten steps (280). A depth of 1752 rises two steps to 1808, since
        /// 1836 would pass 1852 - 28 = 1824.
        /// </summary>
        [Theory]
        [InlineData("btnAdjustRange", 9000, 9950, 0, 600, 0, true, 3, 9978)]     // up by 0.5 % of the range, not to 1.8 times the range
        [InlineData("btnAdjustRange", 84, 1000, 0, 600, 0, false, 5, 916)]       // down to the inner edge at own ship, no further
        [InlineData("btnAdjustRange", 926, 1852, 0, 600, 1, true, 2, 1880)]      // at 1.5 NM the step is 14 m
        [InlineData("btnAdjustDepth", 1500, 1852, 0, 600, 0, false, 5, 296)]     // not down to ten steps
        [InlineData("btnAdjustDepth", 100, 1852, 0, 600, 0, true, 5, 1808)]      // not up to the range less a step
        [InlineData("btnAdjustBearing", 926, 1852, 3580, 600, 0, true, 2, 0)]    // round north
        [InlineData("btnAdjustWidth", 926, 1852, 0, 20, 0, false, 3, 10)]        // not below 1°
        [InlineData("btnAdjustWidth", 926, 1852, 0, 3570, 0, true, 3, 3590)]     // not above 359°
        public void ZoneSetupStepsWithinItsLimits(string button, int start, int end, short azimuth, short width, int zoomIn, bool up, int steps, int expected)
        {
            using (RadarWindow radar = OpenGuardZones())
            {
                RadarHandler handler = SharedModuleManager.RadarHandler;
                // Each plus key press changes the range before the zone is set; one press gives
                // the 1.5 NM case with its 14 m step.
                for (int i = 0; i < zoomIn; i++)
                {
                    radar.Key(System.Windows.Forms.Keys.Add);
                }
                handler.SetGuardZone(0, 0, start, end, azimuth, width);
                radar.Click("MonitorZonesPanel", "btnGoToSetupZone1Panel");

                Adjust(radar, Setup1, button, up, steps, b => b.PressOK());

                // The values follow the button list's order, so each case checks the outer edge,
                // depth, azimuth or width of the button it stepped.
                int[] values = { handler.GZ1RangeEnd, handler.GZ1RangeEnd - handler.GZ1RangeStart, handler.GZ1Azimuth, handler.GZ1Width };
                Assert.Equal(expected, values[Array.IndexOf(new[] { "btnAdjustRange", "btnAdjustDepth", "btnAdjustBearing", "btnAdjustWidth" }, button)]);
            }
        }

        /// <summary>
        /// First case worked: zone 1 covers -30° to 30° and zone 2 covers 310° to 350°. A click 20°
        /// left of the heading at 1400 m lies in both and narrows zone 2 to 310° to 330°, which is
        /// azimuth 3200 and width 200. When one zone's sector lies within the other's, that zone
        /// keeps its sector and its inner edge moves out to the other's outer edge, 1852 m.
        /// </summary>
        [Theory]
        [InlineData(600, 926, 1852, 3300, 400, 1000, 2000, -20, 1400, 1, 1000, 2000, 3200, 200)] // zone 2 over the start of zone 1: narrowed
        [InlineData(600, 926, 1852, 300, 400, 1000, 2000, 20, 1400, 1, 1000, 2000, 400, 200)]    // zone 2 over the end of zone 1: narrowed
        [InlineData(600, 926, 1852, 0, 200, 1500, 2500, 0, 1700, 1, 1852, 2500, 0, 200)]         // zone 2 within zone 1's sector: moved out
        [InlineData(200, 1500, 2500, 0, 600, 926, 1852, 0, 1700, 0, 1852, 2500, 0, 200)]         // zone 1 within zone 2's sector: moved out
        public void ClickingWhereZonesOverlapSeparatesThem(short width1, int start1, int end1, short az2, short width2, int start2, int end2,
            double clickBearing, double clickRange, byte changed, int start, int end, short azimuth, short width)
        {
            using (RadarWindow radar = OpenGuardZones())
            {
                RadarHandler handler = SharedModuleManager.RadarHandler;
                handler.SetGuardZone(0, 0, start1, end1, 0, width1);
                handler.SetGuardZone(1, 0, start2, end2, az2, width2);
                handler.GZ1On = 1;
                handler.GZ2On = 1;

                // Click offsets are relative to the 45° heading, so they are turned into a true
                // bearing here.
                radar.ClickAt(At(radar, 45 + clickBearing, clickRange));

                RadarGuardZone zone = radar.Shape<GuardZoneListSymbol>("GuardZones").GetGuardZone(changed);
                // The shape's degrees are scaled back to tenths and rounded so they compare with
                // handler-style values.
                Assert.Equal(new[] { start, end, azimuth, width },
                    new[] { (int)zone.Inner, (int)zone.Outer, (int)Math.Round(zone.Bearing * 10), (int)Math.Round(zone.Width * 10) });
            }
        }
    }
}
