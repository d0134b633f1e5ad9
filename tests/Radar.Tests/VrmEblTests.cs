/*
 * Tests VRM/EBL 1 and 2 through their panels, canvas clicks, drags and arrow keys, checking the
 * canvas values, the list symbol on the EBLVRM layer and the texts the buttons show. Positions are
 * worked out on a loxodromic globe in metres: From places a point at a bearing and distance, and
 * Metres measures between two points. OpenPanel and Place are the usual route to a marker's panel
 * and to setting a marker by a canvas click. Readout takes the exact label drawn on the canvas
 * from the symbol's non-public _List field by reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.Radar;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Geo;
using Xunit;
using ButtonState = Torrimex.Obdatra.Common.UI.ButtonState;

namespace Radar.Tests
{
    public class VrmEblTests
    {
        private static readonly IGlobeCalc Calc = GlobeCalc.Instance(Curve.Loxodromic);

        private static GlobePoint From(GlobePoint origin, double bearing, double metres)
        {
            return Calc.Travel(origin, Angle.Deg(bearing), Distance.Meters(metres));
        }

        private static double Metres(GlobePoint a, GlobePoint b)
        {
            return Calc.Length(a, b).InMeters;
        }

        /// <summary>
        /// For example, n = 2 gives "VRMEBL2Panel".
        /// </summary>
        private static string Panel(int n)
        {
            return "VRMEBL" + n + "Panel";
        }

        /// <summary>Transmits and opens the panel of VRM/EBL n from the main menu.</summary>
        private static void OpenPanel(RadarWindow radar, int n)
        {
            // Transmit comes first because the window starts in StandBy, where the main-menu
            // entries are not Normal.
            radar.Transmit();
            radar.Click("MainPanel", "btnGoToRangeBearingPanel");
            radar.Click("RangeBearingPanel", "btnGoToVRMEBL" + n + "Panel");
        }

        /// <summary>Places VRM/EBL n at a point through the canvas's context menu.</summary>
        private static void Place(RadarWindow radar, int n, GlobePoint at)
        {
            // The click lands on empty canvas and opens ContextPanel, whose button places marker n
            // at that point.
            radar.ClickAt(at);
            radar.Click("ContextPanel", "btnPlaceVRMEBL" + n);
        }

        /// <summary>The range and bearing text that VRM/EBL n shows on the canvas when its data is on.</summary>
        private static string Readout(VRMEBLListSymbol list, int n)
        {
            // The list is indexed from zero, so marker n sits at n − 1. Its Label holds the range
            // line and the bearing line, separated by a newline.
            var symbols = (List<VRMEBLSymbol>)typeof(VRMEBLListSymbol).GetField("_List", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list);
            return symbols[n - 1].Label;
        }

        [Fact]
        public void VrmEbl1And2WorkFromTheMenuAndTheCanvas()
        {
            using (var radar = new RadarWindow())
            {
                RadarCanvas canvas = radar.Canvas;
                GlobePoint ship = canvas.VesselPosition;
                OpenPanel(radar, 1);
                MultiButton adjustVrm = radar.Button("VRMEBL1Panel", "btnAdjustVRM1");
                MultiButton adjustEbl = radar.Button("VRMEBL1Panel", "btnAdjustEBL1");
                // The adjust buttons stay Disabled while marker 1 is off.
                Assert.Equal(ButtonState.Disabled, adjustVrm.State);

                radar.Choose("VRMEBL1Panel", "btnVRMEBL1", "On");
                radar.Choose("VRMEBL1Panel", "btnVRMEBL1Data", "On");
                var symbol = radar.Shape<VRMEBLListSymbol>("EBLVRM");
                Assert.True(canvas.EBLVRM1On && symbol.IsDataShowed);
                Assert.Equal(ButtonState.Normal, adjustVrm.State);

                // the VRM steps up twice and is kept; the EBL steps down and is cancelled
                double vrm = canvas.VRM1DistanceInM;
                // Each upward step enlarges the ring, and OK keeps it. The button then shows the
                // range in NM to two places; 1852 m, for example, reads "1.00 NM".
                radar.Click("VRMEBL1Panel", "btnAdjustVRM1");
                adjustVrm.Step(true);
                adjustVrm.Step(true);
                adjustVrm.PressOK();
                Assert.True(canvas.VRM1DistanceInM > vrm);
                Assert.Equal(string.Format("{0:0.00} NM", canvas.VRM1DistanceInM / 1852), adjustVrm.AdditionalButtonText);
                double ebl = canvas.EBL1AngleInDeg;
                radar.Click("VRMEBL1Panel", "btnAdjustEBL1");
                // One step down changes the canvas at once by exactly 1°, before OK. PressCancel
                // puts the earlier angle back.
                adjustEbl.Step(false);
                Assert.Equal(ebl - 1, canvas.EBL1AngleInDeg);
                adjustEbl.PressCancel();
                Assert.Equal(ebl, canvas.EBL1AngleInDeg);

                // floating EBL: a click moves its origin, an arrow key moves it on, Home and the centre button bring it back
                radar.Click("VRMEBL1Panel", "btnGoToFloatingEBL1Panel");
                MultiButton centre = radar.Button("FloatingEBL1Panel", "btnCentreEBL1");
                GlobePoint origin = From(ship, 200, 1000);
                // On the floating panel, a click moves the EBL origin to within 50 m of the
                // clicked point and sets the centre button to Off.
                radar.ClickAt(origin);
                Assert.True(Metres(symbol.Center, origin) < 50);
                Assert.Equal("Off", centre.DomainData);
                // Up moves the origin north, so its latitude must grow.
                radar.Key(Keys.Up);
                Assert.True(symbol.Center.LatDeg > origin.LatDeg);
                // Home brings the origin back to the ship, within 1 m, and sets the centre button
                // to On. Choosing On on the centre button does the same.
                radar.Key(Keys.Home);
                Assert.True(Metres(symbol.Center, ship) < 1);
                Assert.Equal("On", centre.DomainData);
                radar.ClickAt(origin);
                radar.Choose("FloatingEBL1Panel", "btnCentreEBL1", "On");
                Assert.True(Metres(symbol.Center, ship) < 1);
                radar.Click("FloatingEBL1Panel", "btnBack");
                Assert.Equal("VRMEBL1Panel", radar.Menu.CurrentPanelName);

                // dragging the VRM ring (its data hidden) makes it larger and its buttons show the new range and the data off
                radar.Choose("VRMEBL1Panel", "btnVRMEBL1Data", "Off");
                // The drag starts on the ring at 135° and ends 3000 m out; the ring must follow to
                // within 100 m. With data off, the data button must still read Off afterwards.
                radar.Drag(canvas.GetContext().ToDev(From(ship, 135, canvas.VRM1DistanceInM)), canvas.GetContext().ToDev(From(ship, 135, 3000)));
                Assert.InRange(canvas.VRM1DistanceInM, 2900, 3100);
                Assert.Equal(string.Format("{0:0.00} NM", canvas.VRM1DistanceInM / 1852), adjustVrm.AdditionalButtonText);
                Assert.Equal("Off", radar.Button("VRMEBL1Panel", "btnVRMEBL1Data").DomainData);
                Assert.False(symbol.IsDataShowed);

                // a click on an empty part of the canvas offers the context menu, which places VRM/EBL 2 there
                radar.ClickAt(From(ship, 300, 2500));
                Assert.Equal("ContextPanel", radar.Menu.CurrentPanelName);
                radar.Click("ContextPanel", "btnPlaceVRMEBL2");
                Assert.Equal("VRMEBL1Panel", radar.Menu.CurrentPanelName);
                Assert.True(canvas.EBLVRM2On && canvas.EBLVRM2DetailsOn);
                Assert.InRange(canvas.VRM2DistanceInM, 2400, 2600);
                Assert.InRange(canvas.EBL2AngleInDeg, 299, 301);

                radar.Choose("VRMEBL1Panel", "btnVRMEBL1", "Off");
                Assert.False(canvas.EBLVRM1On);
                // With the marker off, its EBL adjust button is Disabled again.
                Assert.Equal(ButtonState.Disabled, adjustEbl.State);
            }
        }

        [Fact]
        public void ASymbolGivenAnotherNumberReadsThatMarkersFlags()
        {
            using (var radar = new RadarWindow())
            {
                radar.Canvas.EBLVRM1DetailsOn = true;
                radar.Canvas.EBLVRM2DetailsOn = false;
                // The symbol is built for marker 1 but renumbered to 2. It must read marker 2's
                // flag (false), even though marker 1's details are on.
                var symbol = new VRMEBLSymbol(1, radar.Canvas) { Number = 2 };
                Assert.False(symbol.IsDataShowed);
            }
        }

        /// <summary>
        /// Traced cases: placed at 0° and stepped down gives 359, "359°"; placed at 359° and
        /// stepped up wraps to 0, shown with three digits as "000°". The text appears in the
        /// up/down value while adjusting and on the button after OK.
        /// </summary>
        [Theory]
        [InlineData(1, 0, false, 359, "359°")]
        [InlineData(2, 359, true, 0, "000°")]
        [InlineData(1, 180, true, 181, "181°")]
        public void EblStepsOneDegreeAndWrapsRoundNorth(int n, double placedAt, bool up, double expected, string text)
        {
            using (var radar = new RadarWindow())
            {
                OpenPanel(radar, n);
                Place(radar, n, From(radar.Canvas.VesselPosition, placedAt, 4000));
                MultiButton adjust = radar.Button(Panel(n), "btnAdjustEBL" + n);
                radar.Click(Panel(n), "btnAdjustEBL" + n);
                adjust.Step(up);

                Assert.Equal(expected, n == 1 ? radar.Canvas.EBL1AngleInDeg : radar.Canvas.EBL2AngleInDeg);
                Assert.Equal(text, adjust.UpDownValue);
                adjust.PressOK();
                Assert.Equal(text, adjust.AdditionalButtonText);
            }
        }

        /// <summary>
        /// Each arrow moves the floating origin toward its own side by a twentieth of the VRM
        /// radius, within 1 m and 1°. A 2000 m ring, for example, moves it 100 m. The centre button
        /// then reads Off.
        /// </summary>
        [Theory]
        [InlineData(Keys.Up, 0)]
        [InlineData(Keys.Right, 90)]
        [InlineData(Keys.Down, 180)]
        [InlineData(Keys.Left, 270)]
        public void ArrowKeysMoveTheFloatingOriginATwentiethOfTheVrmTowardTheirSide(Keys key, double bearing)
        {
            using (var radar = new RadarWindow())
            {
                OpenPanel(radar, 2);
                radar.Choose("VRMEBL2Panel", "btnVRMEBL2", "On");
                radar.Click("VRMEBL2Panel", "btnGoToFloatingEBL2Panel");
                var symbol = radar.Shape<VRMEBLListSymbol>("EBLVRM");
                GlobePoint before = symbol.Center;

                radar.Key(key);

                Assert.InRange(Angle.Diff(Calc.Course(before, symbol.Center), Angle.Deg(bearing)).InDeg, 0, 1);
                Assert.InRange(Metres(before, symbol.Center), radar.Canvas.VRM2DistanceInM / 20 - 1, radar.Canvas.VRM2DistanceInM / 20 + 1);
                Assert.Equal("Off", radar.Button("FloatingEBL2Panel", "btnCentreEBL2").DomainData);
            }
        }

        /// <summary>
        /// North: 2500 m is 1.3499 NM, shown as "1.35 NM", and the bearing 300 is shown as "300°".
        /// Relative: 300 − 45 = 255, which is shown in the −180 to 180 range as −105, or "-105.0°".
        /// The 1000 m range reads "0.540 NM".
        /// </summary>
        [Theory]
        [InlineData("North", 2500, "0.00", 300, "000")]
        [InlineData("Relative", 1000, "0.000", -105, "000.0")]
        public void TheReadoutAndButtonsShowRangeInDisplayUnitsAndBearingByTheEblReference(string reference, double metres, string range, double bearing, string degrees)
        {
            using (var radar = new RadarWindow())
            {
                OpenPanel(radar, 1);
                radar.Click("VRMEBL1Panel", "btnBack");
                radar.Choose("RangeBearingPanel", "btnEBLReference", reference);
                radar.Click("RangeBearingPanel", "btnGoToVRMEBL1Panel");
                Place(radar, 1, From(radar.Canvas.VesselPosition, 300, metres));

                // the EBL is kept true or relative to the heading (045°), and shown 0 to 360 or -180 to 180
                Angle ebl = Angle.Deg(radar.Canvas.EBL1AngleInDeg);
                // The sign of the expected bearing picks the range: negative values are compared
                // in −180 to 180, and others in 0 to 360.
                if (bearing < 0) ebl.To180(); else ebl.To360();
                Assert.InRange(ebl.InDeg, bearing - 1, bearing + 1);
                // Builds the expected texts with the formats given per reference, and compares
                // them with the two readout lines and both button texts.
                string vrmText = (radar.Canvas.VRM1DistanceInM / 1852).ToString(range) + " NM";
                string eblText = ebl.InDeg.ToString(degrees) + "°";
                string[] readout = Readout(radar.Shape<VRMEBLListSymbol>("EBLVRM"), 1).Split('\n');
                Assert.Equal("VRM1 " + vrmText, readout[0].Trim());
                Assert.Equal("EBL1 " + eblText, readout[1].Trim());
                Assert.Equal(vrmText, radar.Button("VRMEBL1Panel", "btnAdjustVRM1").AdditionalButtonText);
                Assert.Equal(eblText, radar.Button("VRMEBL1Panel", "btnAdjustEBL1").AdditionalButtonText);
                Assert.Equal("On", radar.Button("VRMEBL1Panel", "btnVRMEBL1Data").DomainData);
            }
        }
    }
}
