/*
 * Checks the window's start-up layout, the radar power switch and range stepping by keys. Each
 * test builds its own RadarWindow and drives it through the main panel and the keyboard. The power
 * test walks from StandBy to Transmit and to Off, including the confirmation that Off asks for,
 * and checks that the main-menu entries are usable only while transmitting.
 */
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.Radar;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.SharedLocalModules;
using Xunit;
using ButtonState = Torrimex.Obdatra.Common.UI.ButtonState;

namespace Radar.Tests
{
    public class StartAndPowerTests
    {
        /// <summary>
        /// The main-panel entries whose State depends on the radar status, as checked in the power
        /// test.
        /// </summary>
        private static readonly string[] MainMenuEntries =
        {
            "btnGoToAdjustRadarPanel", "btnGoToPresentationPanel", "btnGoToRangeBearingPanel", "btnGoToOrientationPanel",
            "btnGoToMARPAPanel", "btnGoToAcquireTargetPanel", "btnGoToGuardZonesPanel"
        };

        [Fact]
        public void StartShowsTheCanvasTheStatusBarAndTheMainMenu()
        {
            // Declared outside the using block so the test can check, after disposal, that the
            // canvas went with the window.
            RadarCanvas canvas;
            using (var radar = new RadarWindow())
            {
                radar.Choose("MainPanel", "btnRadarOnOff", "StandBy");
                canvas = radar.Canvas;
                // Screen Y grows downward. The ship must sit within 2 pixels of the centre
                // sideways and more than 10 pixels below it, which means the picture starts
                // off-centred.
                System.Drawing.Point middle = canvas.GetContext().ToDev(canvas.Center);
                System.Drawing.Point ship = canvas.GetContext().ToDev(canvas.VesselPosition);
                Assert.InRange(ship.X - middle.X, -2, 2);
                Assert.True(ship.Y > middle.Y + 10);

                Assert.NotNull(radar.Shape<CenterSymbol>("Common"));
                Assert.True(radar.Shape<HeadingSymbol>("Common").On);
                Assert.True(radar.Shape<RingsSymbol>("Common").On);
                Assert.True(radar.Shape<NorthIndicatorSymbol>("Common").On);
                Assert.Equal("MainPanel", radar.Menu.CurrentPanelName);
                Assert.StartsWith("Range", radar.StatusPanel(0));
                // Status panel 0 carries the range and status panel 4 the radar status text.
                Assert.Contains("StandBy", radar.StatusPanel(4));
            }
            Assert.True(canvas.IsDisposed);
        }

        [Fact]
        public void RadarPowerSwitchesStandByTransmitAndOffAfterConfirmation()
        {
            using (var radar = new RadarWindow())
            {
                RadarHandler handler = SharedModuleManager.RadarHandler;

                radar.Transmit();
                Assert.Equal(RadarStatusEnum.Transmit, handler.Status);
                foreach (string name in MainMenuEntries)
                {
                    // While transmitting, every listed entry is Normal except Acquire Target,
                    // which stays Hidden on the main panel.
                    Assert.Equal(name == "btnGoToAcquireTargetPanel" ? ButtonState.Hidden : ButtonState.Normal, radar.Button("MainPanel", name).State);
                }
                Assert.Contains("Transmit", radar.StatusPanel(4));

                radar.Choose("MainPanel", "btnRadarOnOff", "StandBy");
                Assert.Equal(RadarStatusEnum.StandBy, handler.Status);
                foreach (string name in MainMenuEntries)
                {
                    // In StandBy, none of the entries may be Normal, whether hidden or disabled.
                    Assert.NotEqual(ButtonState.Normal, radar.Button("MainPanel", name).State);
                }

                // Choosing Off only opens a confirmation dialog. Cancel leaves the radar in
                // StandBy, and only OK switches it off and closes the dialog. The Pump after each
                // press lets the dialog's result take effect.
                radar.Choose("MainPanel", "btnRadarOnOff", "Off");
                ((NavMessageDialog)radar.Pane.TopDialog).PressCancel();
                RadarWindow.Pump();
                Assert.Equal(RadarStatusEnum.StandBy, handler.Status);

                radar.Choose("MainPanel", "btnRadarOnOff", "Off");
                ((NavMessageDialog)radar.Pane.TopDialog).PressOK();
                RadarWindow.Pump();
                Assert.Equal(RadarStatusEnum.Off, handler.Status);
                Assert.False(radar.Pane.HasOpenDialogs);
            }
        }

        [Fact]
        public void PlusAndMinusStepTheRangeAndTheRingsAndStatusBarFollow()
        {
            using (var radar = new RadarWindow())
            {
                radar.Transmit();
                RadarHandler handler = SharedModuleManager.RadarHandler;
                double before = handler.Range;
                string rangeText = radar.StatusPanel(0);
                string ringsText = radar.StatusPanel(1);
                double resolution = radar.Canvas.Resolution;

                // Plus zooms in: the range gets smaller and the canvas resolution value grows, and
                // both status texts change. Minus is expected to return exactly to the earlier
                // range and range text.
                radar.Key(Keys.Add);

                Assert.True(handler.Range < before);
                Assert.Equal(handler.Range, radar.Canvas.Range);
                Assert.True(radar.Canvas.Resolution > resolution);
                Assert.NotEqual(rangeText, radar.StatusPanel(0));
                Assert.NotEqual(ringsText, radar.StatusPanel(1));

                radar.Key(Keys.Subtract);
                Assert.Equal(before, handler.Range);
                Assert.Equal(rangeText, radar.StatusPanel(0));
            }
        }
    }
}
