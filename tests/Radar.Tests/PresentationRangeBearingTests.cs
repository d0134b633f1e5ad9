/*
 * Drives the Presentation and Range/Bearing soft-key panels of a transmitting window and checks
 * that each choice reaches the radar handler, the canvas or a symbol on the Common layer, and
 * shows back on its own button. Every test gets a fresh window from Open, which transmits, resets
 * the handler to factory defaults and then moves from the main panel to the wanted panel, so all
 * tests start from the same settings. Standard error is captured for the life of each test
 * instance, and the two Fact tests end by asserting that nothing was published.
 */
using System;
using Torrimex.Obdatra.Applications.Radar;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.SharedLocalModules;
using Xunit;
using ButtonState = Torrimex.Obdatra.Common.UI.ButtonState;

namespace Radar.Tests
{
    /// <summary>Presentation (target expansion, trails, interference rejection, palette) and range and bearing (rings, EBL reference, heading marker, north indicator).</summary>
    public class PresentationRangeBearingTests : IDisposable
    {
        /// <summary>
        /// xUnit builds one instance of the class per test, so standard error is redirected from
        /// construction until Dispose, covering a single test.
        /// </summary>
        private readonly PublishedErrors _published = new PublishedErrors();

        /// <summary>
        /// Puts the original standard error writer back after the test; without this, later tests
        /// would keep writing into this test's buffer.
        /// </summary>
        public void Dispose()
        {
            _published.Dispose();
        }

        /// <summary>
        /// Panel names passed to the menu lookups; a wrong name would fail in GetButton rather than
        /// in an assertion.
        /// </summary>
        private const string Presentation = "PresentationPanel";
        private const string RangeBearing = "RangeBearingPanel";

        private static RadarHandler Handler
        {
            get { return SharedModuleManager.RadarHandler; }
        }

        /// <summary>
        /// goTo is the name of the main-panel button that opens the panel under test. The reset
        /// comes after Transmit, so the panel is checked against factory values while transmitting.
        /// The caller must dispose the returned window.
        /// </summary>
        private static RadarWindow Open(string goTo)
        {
            var radar = new RadarWindow();
            radar.Transmit();
            Handler.ResetToTheFactoryDefaultSetting();
            radar.Click("MainPanel", goTo);
            return radar;
        }

        [Fact]
        public void PresentationSetsTheRadarsExpansionAndRejectionAndTheCanvasTrailsAndPalette()
        {
            using (RadarWindow radar = Open("btnGoToPresentationPanel"))
            {
                // The button is fetched once and its State is read again later, so the same object
                // shows how the state changes after each choice.
                MultiButton clear = radar.Button(Presentation, "btnClearTrails");
                Assert.Equal(Presentation, radar.Menu.CurrentPanelName);
                // Factory defaults: expansion Off and interference rejection Low. Clear Trails is
                // Disabled because trails are off.
                Assert.Equal("Off", radar.Button(Presentation, "btnExpandTarget").AdditionalButtonText);
                Assert.Equal("Low", radar.Button(Presentation, "btnInterferenceRejection").AdditionalButtonText);
                Assert.Equal(ButtonState.Disabled, clear.State);

                // One choice feeds two places: the handler stores expansion as the number 1, and
                // the canvas stores it as a flag.
                radar.Choose(Presentation, "btnExpandTarget", "On");
                Assert.Equal(1, Handler.TargetExpansion);
                Assert.True(radar.Canvas.TargetExpansion);

                // The label is turned into seconds on the canvas. Clear Trails is usable only
                // while trails are on, and goes back to Disabled when they are turned Off.
                radar.Choose(Presentation, "btnTargetTrails", "30 Seconds");
                Assert.True(radar.Canvas.EnableTargetTrail);
                Assert.Equal(30, radar.Canvas.TargetTrailValue);
                Assert.Equal(ButtonState.Normal, clear.State);
                // Nothing is asserted about the clear itself; if it raised a published error, the
                // final check on the published text would fail.
                radar.Click(Presentation, "btnClearTrails");
                radar.Choose(Presentation, "btnTargetTrails", "Off");
                Assert.False(radar.Canvas.EnableTargetTrail);
                Assert.Equal(ButtonState.Disabled, clear.State);

                radar.Choose(Presentation, "btnInterferenceRejection", "High");
                // The handler keeps the level as the byte value of the enum, so the enum is cast
                // before comparing.
                Assert.Equal((byte)IREnum.High, Handler.IR);
                Assert.Equal("High", radar.Button(Presentation, "btnInterferenceRejection").AdditionalButtonText);

                radar.Choose(Presentation, "btnPalette", "Red");
                Assert.Equal(RadarPaletteEnum.Red, radar.Canvas.SpokePalette);
                Assert.Equal("Red", radar.Button(Presentation, "btnPalette").AdditionalButtonText);
            }
            // Checked after the using block, so errors published while the window is disposed are
            // counted as well.
            Assert.Equal(string.Empty, _published.Text);
        }

        [Fact]
        public void RangeAndBearingSwitchRingsNorthIndicatorHeadingLineAndEBLReference()
        {
            using (RadarWindow radar = Open("btnGoToRangeBearingPanel"))
            {
                // Status panel 1 holds the ring text. It is saved so the test can confirm that the
                // exact text comes back when rings are turned on again.
                string interval = radar.StatusPanel(1);
                radar.Choose(RangeBearing, "btnRangeRings", "Off");
                Assert.False(radar.Shape<RingsSymbol>("Common").On);
                Assert.Equal("Rings Off", radar.StatusPanel(1));
                radar.Choose(RangeBearing, "btnRangeRings", "On");
                Assert.True(radar.Shape<RingsSymbol>("Common").On);
                Assert.Equal(interval, radar.StatusPanel(1));

                radar.Choose(RangeBearing, "btnNorthIndicator", "Off");
                Assert.False(radar.Shape<NorthIndicatorSymbol>("Common").On);
                radar.Choose(RangeBearing, "btnNorthIndicator", "On");
                Assert.True(radar.Shape<NorthIndicatorSymbol>("Common").On);

                // Hide Heading Marker is momentary: the click hides the marker and disables the
                // button. Each Pump lasts at least 600 ms, so after three pumps (about 1.8 s) the
                // marker is expected back and the button Normal again.
                MultiButton hide = radar.Button(RangeBearing, "btnHideHeadingMarker");
                radar.Click(RangeBearing, "btnHideHeadingMarker");
                Assert.False(radar.Shape<HeadingSymbol>("Common").On);
                Assert.Equal(ButtonState.Disabled, hide.State);
                RadarWindow.Pump();
                RadarWindow.Pump();
                RadarWindow.Pump();
                Assert.True(radar.Shape<HeadingSymbol>("Common").On);
                Assert.Equal(ButtonState.Normal, hide.State);

                // With the North reference of the factory settings, the EBL button shows whole
                // degrees, "045°". After switching the reference to Relative, the same button is
                // expected to read "045.0°".
                radar.Click(RangeBearing, "btnGoToVRMEBL1Panel");
                radar.Choose("VRMEBL1Panel", "btnVRMEBL1", "On");
                MultiButton ebl = radar.Button("VRMEBL1Panel", "btnAdjustEBL1");
                Assert.Equal("045°", ebl.AdditionalButtonText);
                radar.Click("VRMEBL1Panel", "btnBack");
                // The reference is changed on the Range/Bearing panel while the VRM/EBL panel is
                // closed. The text on the same button object is checked only after the panel is
                // reopened.
                radar.Choose(RangeBearing, "btnEBLReference", "Relative");
                Assert.Equal(EBLReferenceEnum.Relative, radar.Canvas.EBLRef);
                radar.Click(RangeBearing, "btnGoToVRMEBL1Panel");
                Assert.Equal("045.0°", ebl.AdditionalButtonText);
                // The marker is switched off again before the window is disposed.
                radar.Choose("VRMEBL1Panel", "btnVRMEBL1", "Off");
            }
            Assert.Equal(string.Empty, _published.Text);
        }

        /// <summary>
        /// Each trail label maps to a length in seconds. For example, "3 Minutes" becomes 180, and
        /// "Indefinite" becomes 86400, one day. Any trail length enables Clear Trails.
        /// </summary>
        [Theory]
        [InlineData("15 Seconds", 15)]
        [InlineData("1 Minute", 60)]
        [InlineData("3 Minutes", 180)]
        [InlineData("Indefinite", 86400)]
        public void EachTrailLengthKeepsTheEchoesThatLongAndLetsThemBeCleared(string trails, int seconds)
        {
            using (RadarWindow radar = Open("btnGoToPresentationPanel"))
            {
                radar.Choose(Presentation, "btnTargetTrails", trails);

                Assert.True(radar.Canvas.EnableTargetTrail);
                Assert.Equal(seconds, radar.Canvas.TargetTrailValue);
                Assert.Equal(trails, radar.Button(Presentation, "btnTargetTrails").AdditionalButtonText);
                Assert.Equal(ButtonState.Normal, radar.Button(Presentation, "btnClearTrails").State);
            }
        }

        /// <summary>
        /// Covers the levels that the Fact test does not reach. The handler's byte is expected to
        /// equal the enum value, and the button to echo the label.
        /// </summary>
        [Theory]
        [InlineData("Off", IREnum.Off)]
        [InlineData("Medium", IREnum.Medium)]
        public void InterferenceRejectionGoesToTheRadarAndItsAnswerShows(string level, IREnum expected)
        {
            using (RadarWindow radar = Open("btnGoToPresentationPanel"))
            {
                radar.Choose(Presentation, "btnInterferenceRejection", level);

                Assert.Equal((byte)expected, Handler.IR);
                Assert.Equal(level, radar.Button(Presentation, "btnInterferenceRejection").AdditionalButtonText);
            }
        }
    }
}
