/*
 * Drives the radar window's adjust radar and installation panels through clicks, sliders and
 * steppers. Each test then checks both the shared RadarHandler values and the text each
 * MultiButton shows. Every test opens its window through OpenAdjustPanel, so the handler starts at
 * factory settings and the adjust panel is current. Act pairs each editor action with a pump, so
 * the asserts read the state the action left. Tests that change handler or mediator state which
 * outlives them put it back before they end, and two of them also require that nothing was
 * published while they ran.
 */
using System;
using Torrimex.Obdatra.Applications.Radar;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.EventMediator;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.SharedLocalModules;
using Xunit;
using ButtonState = Torrimex.Obdatra.Common.UI.ButtonState;

namespace Radar.Tests
{
    /// <summary>Adjust radar (gain, sea clutter, rain) and installation (bearing alignment, range offset, factory defaults).</summary>
    public class AdjustRadarTests : IDisposable
    {
        /// <summary>
        /// Created with the test class instance, so it covers one test; the menu and installation
        /// tests assert its Text is empty, and Dispose disposes it after every test.
        /// </summary>
        private readonly PublishedErrors _published = new PublishedErrors();

        public void Dispose()
        {
            _published.Dispose();
        }

        private const string Adjust = "AdjustRadarPanel";
        private const string Installation = "InstallationPanel";

        /// <summary>
        /// Read from the static SharedModuleManager, so every test works on the same RadarHandler
        /// and sees whatever an earlier test left in it.
        /// </summary>
        private static RadarHandler Handler
        {
            get { return SharedModuleManager.RadarHandler; }
        }

        /// <summary>A transmitting radar at its factory settings, the adjust radar panel open.</summary>
        private static RadarWindow OpenAdjustPanel()
        {
            var radar = new RadarWindow();
            radar.Transmit();
            // Resetting after Transmit opens the panel on factory values for gain, sea, rain and
            // the installation offsets, which the Auto, 0° and 0 texts checked below depend on.
            Handler.ResetToTheFactoryDefaultSetting();
            radar.Click("MainPanel", "btnGoToAdjustRadarPanel");
            return radar;
        }

        /// <summary>
        /// Runs one editor action and then pumps the window, so an assert on the next line sees
        /// what the action caused.
        /// </summary>
        private static void Act(Action action)
        {
            action();
            RadarWindow.Pump();
        }

        /// <summary>
        /// Maps a button name to the handler level it drives; any name other than btnGain or
        /// btnSeaClutter, btnFTCLevel included, reads STCRainValue.
        /// </summary>
        private static byte Level(string button)
        {
            return button == "btnGain" ? Handler.GainValue : button == "btnSeaClutter" ? Handler.STCSeaValue : Handler.STCRainValue;
        }

        [Fact]
        public void GainSeaAndRainAreAdjustedFromTheMenu()
        {
            using (RadarWindow radar = OpenAdjustPanel())
            {
                MultiButton gain = radar.Button(Adjust, "btnGain");
                MultiButton sea = radar.Button(Adjust, "btnSeaClutter");
                MultiButton rain = radar.Button(Adjust, "btnFTCLevel");
                Assert.Equal(Adjust, radar.Menu.CurrentPanelName);
                // At factory settings gain is in an auto mode, so its button shows the mode rather
                // than a percentage.
                Assert.Equal("Auto", gain.AdditionalButtonText);

                radar.Click(Adjust, "btnGain");
                Act(() => gain.Slide(80));
                // Sliding and pressing OK switches the gain mode to Manual and stores 80 % as a
                // byte through Conversion.PercentageToByte; the gain and gain mode buttons both
                // reflect it.
                Act(() => gain.PressOK());
                Assert.Equal((byte)GainModeEnum.Manual, Handler.GainMode);
                Assert.Equal(Conversion.PercentageToByte(80), Handler.GainValue);
                Assert.Equal("80%", gain.AdditionalButtonText);
                Assert.Equal("Manual", radar.Button(Adjust, "btnGainMode").AdditionalButtonText);

                radar.Choose(Adjust, "btnSeaClutterMode", "Manual");
                // Switching sea clutter to Manual before touching its slider shows the level
                // already stored, 25 %.
                Assert.Equal("25%", sea.AdditionalButtonText);
                radar.Click(Adjust, "btnSeaClutter");
                Act(() => sea.Slide(40));
                // Closing the editor keeps the slid value just as OK does.
                Act(() => sea.CloseEditor());
                Assert.Equal((byte)SeaModeEnum.Manual, Handler.STCSeaMode);
                Assert.Equal(Conversion.PercentageToByte(40), Handler.STCSeaValue);
                Assert.Equal("40%", sea.AdditionalButtonText);

                radar.Click(Adjust, "btnFTCLevel");
                Act(() => rain.Slide(30));
                Act(() => rain.PressOK());
                Assert.Equal(Conversion.PercentageToByte(30), Handler.STCRainValue);
                Assert.Equal("30%", rain.AdditionalButtonText);
                // Once the rain slider is confirmed no subpanel is left open.
                Assert.False(radar.Menu.HasSubpanel);
            }
            Assert.Equal(string.Empty, _published.Text);
        }

        [Fact]
        public void InstallationOffsetsStepWithOKAndCancelAndFactoryDefaultsRestoreThem()
        {
            using (RadarWindow radar = OpenAdjustPanel())
            {
                radar.Click(Adjust, "btnGoToInstallationPanel");
                MultiButton bearing = radar.Button(Installation, "btnBearingAlignment");
                MultiButton offset = radar.Button(Installation, "btnRangeOffset");
                Assert.Equal("0°", bearing.AdditionalButtonText);

                radar.Click(Installation, "btnBearingAlignment");
                // Three steps up and one down leave two; the handler keeps the bearing alignment
                // in tenths of a degree, so 2° is stored as 20.
                Act(() => bearing.Step(true));
                Act(() => bearing.Step(true));
                Act(() => bearing.Step(true));
                Act(() => bearing.Step(false));
                Act(() => bearing.PressOK());
                Assert.Equal(20, Handler.ZeroBearingOffset);
                Assert.Equal("2°", bearing.AdditionalButtonText);

                radar.Click(Installation, "btnRangeOffset");
                Act(() => offset.Step(true));
                // While the editor is open the button already shows the stepped value; Cancel
                // returns both the handler and the text to 0.
                Assert.Equal("1", offset.AdditionalButtonText);
                Act(() => offset.PressCancel());
                Assert.Equal(0, Handler.ZeroRangeOffset);
                Assert.Equal("0", offset.AdditionalButtonText);

                radar.Click(Installation, "btnRangeOffset");
                Act(() => offset.Step(true));
                Act(() => offset.Step(true));
                Act(() => offset.PressOK());
                Assert.Equal(2, Handler.ZeroRangeOffset);

                // Restoring factory defaults zeroes both offsets and updates both button texts
                // without a pump.
                radar.Click(Installation, "btnRestoreFactoryDefaults");
                Assert.Equal(0, Handler.ZeroBearingOffset);
                Assert.Equal(0, Handler.ZeroRangeOffset);
                Assert.Equal("0°", bearing.AdditionalButtonText);
                Assert.Equal("0", offset.AdditionalButtonText);

                radar.Click(Installation, "btnBack");
                Assert.Equal(Adjust, radar.Menu.CurrentPanelName);
            }
            Assert.Equal(string.Empty, _published.Text);
        }

        /// <summary>
        /// Sliding writes the level to the handler at once, as the 90 % check before Cancel shows;
        /// Cancel restores the opening level and leaves gain and sea in Auto_Harbor, so gain and
        /// sea show Auto again and rain shows 0%.
        /// </summary>
        [Theory]
        [InlineData("btnGain", "Auto")]
        [InlineData("btnSeaClutter", "Auto")]
        [InlineData("btnFTCLevel", "0%")]
        public void CancelGivesBackTheValueAndModeTheSliderOpenedWith(string name, string text)
        {
            using (RadarWindow radar = OpenAdjustPanel())
            {
                MultiButton button = radar.Button(Adjust, name);
                byte before = Level(name);

                radar.Click(Adjust, name);
                Act(() => button.Slide(90));
                Assert.Equal(Conversion.PercentageToByte(90), Level(name));
                Assert.Equal("90%", button.AdditionalButtonText);
                Act(() => button.PressCancel());

                Assert.Equal(before, Level(name));
                Assert.Equal((byte)GainModeEnum.Auto_Harbor, Handler.GainMode);
                Assert.Equal((byte)SeaModeEnum.Auto_Harbor, Handler.STCSeaMode);
                Assert.Equal(text, button.AdditionalButtonText);
            }
        }

        /// <summary>
        /// The expected ints are the handler's mode bytes: Manual 0, Auto Offshore 2, Range Rider
        /// 3. Gain shows 50% under Manual and Range Rider; sea shows Auto under Auto Offshore and
        /// 25% under Range Rider.
        /// </summary>
        [Theory]
        [InlineData("btnGainMode", "Manual", 0, "btnGain", "50%")]
        [InlineData("btnGainMode", "Range Rider", 3, "btnGain", "50%")]
        [InlineData("btnSeaClutterMode", "Auto Offshore", 2, "btnSeaClutter", "Auto")]
        [InlineData("btnSeaClutterMode", "Range Rider", 3, "btnSeaClutter", "25%")]
        public void AModeGoesToTheRadarAndBothButtonsShowItsAnswer(string modeButton, string mode, int expected, string valueButton, string text)
        {
            using (RadarWindow radar = OpenAdjustPanel())
            {
                radar.Choose(Adjust, modeButton, mode);

                Assert.Equal(expected, modeButton == "btnGainMode" ? Handler.GainMode : Handler.STCSeaMode);
                Assert.Equal(mode, radar.Button(Adjust, modeButton).AdditionalButtonText);
                Assert.Equal(text, radar.Button(Adjust, valueButton).AdditionalButtonText);
            }
        }

        /// <summary>
        /// One step down from 0 wraps the bearing alignment to 3590 tenths, shown as 359°, while
        /// the range offset stays at 0.
        /// </summary>
        [Theory]
        [InlineData("btnBearingAlignment", 3590, "359°")]
        [InlineData("btnRangeOffset", 0, "0")]
        public void StepsBelowZeroWrapTheBearingAndStopTheRangeOffset(string name, int expected, string text)
        {
            using (RadarWindow radar = OpenAdjustPanel())
            {
                radar.Click(Adjust, "btnGoToInstallationPanel");
                MultiButton button = radar.Button(Installation, name);
                radar.Click(Installation, name);
                Act(() => button.Step(false));
                Act(() => button.PressOK());

                Assert.Equal(expected, name == "btnRangeOffset" ? Handler.ZeroRangeOffset : Handler.ZeroBearingOffset);
                Assert.Equal(text, button.AdditionalButtonText);
                // Resets the shared handler so the wrapped bearing does not carry into later
                // tests.
                Handler.ResetToTheFactoryDefaultSetting();
            }
        }

        [Fact]
        public void InSimulateModeTheAdjustButtonsShowAsTheSettingsEnableThem()
        {
            using (RadarWindow radar = OpenAdjustPanel())
            {
                try
                {
                    // Turns simulate mode on through the event mediator; the NODATA symbol's
                    // Simulate flag shows the window received it.
                    Act(() => EventMediatorFacade.Publish(new LocalSimulateModeChangedEventArgs(true)));
                    Assert.True(radar.Shape<NODATASymbol>("Common").Simulate);
                    foreach (string name in new[] { "btnGain", "btnGainMode", "btnSeaClutter", "btnSeaClutterMode", "btnFTCLevel" })
                    {
                        Assert.Equal(ButtonState.Normal, radar.Button(Adjust, name).State);
                    }
                    Assert.Equal(ButtonState.Normal, radar.Button("MainPanel", "btnGoToAcquireTargetPanel").State);
                }
                finally
                {
                    // Publishing false in finally leaves simulate mode off even when an assert
                    // fails, so later tests on the shared mediator start outside it.
                    Act(() => EventMediatorFacade.Publish(new LocalSimulateModeChangedEventArgs(false)));
                }
                Assert.False(radar.Shape<NODATASymbol>("Common").Simulate);
            }
        }
    }
}
