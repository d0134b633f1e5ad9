/*
 * Checks how the radar canvas turns and places its picture. Orientation sets the azimuth, the
 * motion and position modes decide where own ship sits against the picture's middle, and an offset
 * can come from a click, an arrow key or OffsetChanged. Positions are compared in device pixels
 * through the canvas context: OwnShip maps the vessel position, Middle maps the canvas centre, and
 * AssertNear allows 2 pixels on each axis. Each test builds a window, transmits, sets modes
 * through the menu or the canvas properties and pumps before reading. The heading test restores
 * the shared VoyageHandler in finally.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.Radar;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Xunit;
using ButtonState = Torrimex.Obdatra.Common.UI.ButtonState;

namespace Radar.Tests
{
    public class OrientationMotionTests
    {
        private static Point OwnShip(RadarWindow radar)
        {
            return radar.Canvas.GetContext().ToDev(radar.Canvas.VesselPosition);
        }

        private static Point Middle(RadarWindow radar)
        {
            return radar.Canvas.GetContext().ToDev(radar.Canvas.Center);
        }

        /// <summary>How far own ship sits behind the picture's centre in head-up with the look-ahead (host's factor 50 %).</summary>
        private static int LookAheadPixels(RadarWindow radar)
        {
            // For a canvas 600 pixels high this gives 600 / 2 × 0.5 = 150 pixels; the cast
            // truncates any fraction.
            return (int)(radar.Canvas.Height / 2.0 * 0.5);
        }

        private static void AssertNear(Point expected, Point actual)
        {
            Assert.True(Math.Abs(expected.X - actual.X) <= 2 && Math.Abs(expected.Y - actual.Y) <= 2,
                string.Format("expected {0}, was {1}", expected, actual));
        }

        [Fact]
        public void OrientationMotionPositionAndOffsetWorkFromTheMenuTheKeysAndTheCanvas()
        {
            using (var radar = new RadarWindow())
            {
                radar.Transmit();
                RadarCanvas canvas = radar.Canvas;
                radar.Click("MainPanel", "btnGoToOrientationPanel");
                Assert.Equal("OrientationPanel", radar.Menu.CurrentPanelName);

                radar.Choose("OrientationPanel", "btnOrientation", "HeadUp");
                // Head-up turns the azimuth to the voyage heading, to six decimals, and status
                // panel 2 names the orientation.
                Assert.Equal(SharedModuleManager.VoyageHandler.Heading.InDeg, canvas.Azimuth.InDeg, 6);
                Assert.Contains("HeadUp", radar.StatusPanel(2));

                radar.Choose("OrientationPanel", "btnPosition", "LookAhead");
                // In head-up, LookAhead puts own ship on the middle, while Center puts it
                // LookAheadPixels below the middle.
                AssertNear(Middle(radar), OwnShip(radar));
                radar.Choose("OrientationPanel", "btnPosition", "Center");
                Point middle = Middle(radar);
                AssertNear(new Point(middle.X, middle.Y + LookAheadPixels(radar)), OwnShip(radar));

                radar.Choose("OrientationPanel", "btnMotionMode", "True");
                Assert.Equal(MotionEnum.True, canvas.MotionMode);
                Assert.Contains("True", radar.StatusPanel(3));
                // Moving the centre 35 % of the range ahead along the heading, in true motion,
                // lifts own ship more than 10 pixels above its Center spot; btnResetTMPosition
                // brings it back.
                canvas.Center = GlobeCalc.Instance(Curve.Rhumb).Travel(canvas.VesselPosition, canvas.VesselHeading, Distance.Meters(canvas.Range * 0.35));
                RadarWindow.Pump();
                Assert.True(OwnShip(radar).Y < middle.Y + LookAheadPixels(radar) - 10);
                radar.Click("OrientationPanel", "btnResetTMPosition");
                AssertNear(new Point(middle.X, middle.Y + LookAheadPixels(radar)), OwnShip(radar));
                radar.Choose("OrientationPanel", "btnMotionMode", "Relative");
                // In relative motion the reset button is hidden and status panel 3 names the mode.
                Assert.Equal(ButtonState.Hidden, radar.Button("OrientationPanel", "btnResetTMPosition").State);
                Assert.Contains("Relative", radar.StatusPanel(3));

                radar.Click("OrientationPanel", "btnGoToSetOffsetPanel");
                Assert.Equal("SetOffsetPanel", radar.Menu.CurrentPanelName);
                // A point an eighth of the height left and a tenth down from the middle; clicking
                // it on SetOffsetPanel moves own ship there, sets Offset and keeps relative
                // motion.
                var clicked = new Point(middle.X - canvas.Height / 8, middle.Y + canvas.Height / 10);
                radar.ClickAt(clicked);
                AssertNear(clicked, OwnShip(radar));
                Assert.Equal(PositionEnum.Offset, canvas.PositionMode);
                Assert.Equal(MotionEnum.Relative, canvas.MotionMode);
                Assert.Equal("Offset", radar.Button("OrientationPanel", "btnPosition").DomainData);

                // With an offset set, Left moves own ship further left, by more than 5 pixels.
                radar.Key(Keys.Left);
                Assert.True(OwnShip(radar).X < clicked.X - 5);

                radar.Click("SetOffsetPanel", "btnBack");
                Assert.Equal("OrientationPanel", radar.Menu.CurrentPanelName);
                Assert.IsNotType<RadarOffsetIH>(canvas.ViewHandler.CurrentInteractionHandler);

                // Home returns the position mode to Center and own ship to its look-ahead spot
                // below the middle.
                radar.Key(Keys.Home);
                Assert.Equal(PositionEnum.Center, canvas.PositionMode);
                AssertNear(new Point(middle.X, middle.Y + LookAheadPixels(radar)), OwnShip(radar));
            }
        }

        [Theory]
        [InlineData(OrientationEnum.NorthUp)]
        [InlineData(OrientationEnum.HeadUp)]
        [InlineData(OrientationEnum.CourseUp)]
        public void TheAzimuthFollowsTheOrientation(OrientationEnum orientation)
        {
            using (var radar = new RadarWindow())
            {
                radar.Transmit();
                VoyageHandler ship = SharedModuleManager.VoyageHandler;
                // NorthUp expects 0°, HeadUp the heading and CourseUp the leg course.
                double expected = orientation == OrientationEnum.NorthUp ? 0.0
                    : orientation == OrientationEnum.HeadUp ? ship.Heading.InDeg : ship.LegCourse().InDeg;

                radar.Canvas.Orientation = orientation;
                RadarWindow.Pump();

                // Heading and leg course must differ at one decimal, or the HeadUp and CourseUp
                // cases would pass on the same value.
                Assert.NotEqual(ship.Heading.InDeg, ship.LegCourse().InDeg, 1);
                Assert.Equal(expected, radar.Canvas.Azimuth.InDeg, 6);
            }
        }

        [Fact]
        public void WithoutAReliableHeadingThePictureFallsBackToHeadUpRelativeAndTheButtonsAreDisabled()
        {
            VoyageHandler ship = SharedModuleManager.VoyageHandler;
            using (var radar = new RadarWindow())
            {
                try
                {
                    radar.Transmit();
                    radar.Click("MainPanel", "btnGoToOrientationPanel");
                    radar.Choose("OrientationPanel", "btnOrientation", "CourseUp");
                    radar.Choose("OrientationPanel", "btnMotionMode", "True");

                    // Without a reliable heading the canvas drops to HeadUp and Relative with
                    // azimuth 0 and disables both buttons; once the heading is reliable again it
                    // stays HeadUp and the azimuth follows the heading.
                    ship.SetReliableHeading(false);
                    RadarWindow.Pump();

                    Assert.Equal(OrientationEnum.HeadUp, radar.Canvas.Orientation);
                    Assert.Equal(MotionEnum.Relative, radar.Canvas.MotionMode);
                    Assert.Equal(0.0, radar.Canvas.Azimuth.InDeg, 6);
                    Assert.Equal("HeadUp", radar.Button("OrientationPanel", "btnOrientation").DomainData);
                    Assert.Equal(ButtonState.Disabled, radar.Button("OrientationPanel", "btnOrientation").State);
                    Assert.Equal(ButtonState.Disabled, radar.Button("OrientationPanel", "btnMotionMode").State);
                    Assert.Contains("HeadUp", radar.StatusPanel(2));

                    ship.SetReliableHeading(true);
                    RadarWindow.Pump();
                    Assert.Equal(ButtonState.Normal, radar.Button("OrientationPanel", "btnOrientation").State);
                    Assert.Equal(ship.Heading.InDeg, radar.Canvas.Azimuth.InDeg, 6);
                }
                finally
                {
                    // Done in finally so the shared VoyageHandler has a reliable heading for later
                    // tests even when an assert fails.
                    ship.SetReliableHeading(true);
                }
            }
        }

        /// <summary>Head-up: own ship is at the centre (0) or the look-ahead behind it (1).</summary>
        [Theory]
        [InlineData(MotionEnum.Relative, PositionEnum.Center, 1)]
        [InlineData(MotionEnum.Relative, PositionEnum.LookAhead, 0)]
        [InlineData(MotionEnum.Relative, PositionEnum.OwnShip, 0)]
        [InlineData(MotionEnum.Relative, PositionEnum.PositionCrosshair, 0)]
        [InlineData(MotionEnum.True, PositionEnum.LookAhead, 1)]
        [InlineData(MotionEnum.True, PositionEnum.OwnShip, 0)]
        public void TheCentreFollowsTheMotionAndPositionMode(MotionEnum motion, PositionEnum position, int lookAheads)
        {
            using (var radar = new RadarWindow())
            {
                radar.Transmit();
                // Orientation is pumped in before the modes are set, and pumped again before
                // positions are read.
                radar.Canvas.Orientation = OrientationEnum.HeadUp;
                RadarWindow.Pump();
                radar.Canvas.MotionMode = motion;
                radar.Canvas.PositionMode = position;
                RadarWindow.Pump();

                Point middle = Middle(radar);
                AssertNear(new Point(middle.X, middle.Y + lookAheads * LookAheadPixels(radar)), OwnShip(radar));
            }
        }

        /// <summary>Course-up to a waypoint 10° right of the heading puts the heading just left of the top; own ship has passed the centre once it is left of it.</summary>
        [Fact]
        public void InTrueMotionTheCentreMovesAheadOnceOwnShipHasPassedIt()
        {
            using (var radar = new RadarWindow())
            {
                VoyageHandler ship = SharedModuleManager.VoyageHandler;
                IGlobeCalc calc = GlobeCalc.Instance(Curve.Rhumb);
                // A user object 5000 m out at 10° right of the heading becomes the destination, so
                // the leg course differs from the heading.
                Guid ahead = SharedModuleManager.UserObjectHandler.Create(calc.Travel(ship.Position, Angle.Deg(ship.Heading.InDeg + 10), Distance.Meters(5000)),
                    "Ahead", null, SpecialUserObject.None, null, ZoneFlags.None, UserObjectFlags.ShowSymbol, true);
                ship.GoTo(SharedModuleManager.UserObjectHandler.UserObject(ahead));
                radar.Transmit();
                RadarCanvas canvas = radar.Canvas;
                canvas.Orientation = OrientationEnum.CourseUp;
                canvas.MotionMode = MotionEnum.True;
                canvas.PositionMode = PositionEnum.LookAhead;
                RadarWindow.Pump();
                // Halfway between 20 % of the range and the look-ahead pixel distance converted
                // through canvas.Resolution.
                double between = (canvas.Range * 0.2 + LookAheadPixels(radar) / canvas.Resolution) / 2;

                // Puts the centre 45° right of the azimuth at that distance; after the pump the
                // centre must lie on own ship's heading within 1°.
                canvas.Center = calc.Travel(canvas.VesselPosition, Angle.Deg(canvas.Azimuth.InDeg + 45), Distance.Meters(between));
                RadarWindow.Pump();

                Assert.InRange(calc.Course(canvas.VesselPosition, canvas.Center).InDeg, canvas.VesselHeading.InDeg - 1, canvas.VesselHeading.InDeg + 1);
            }
        }

        [Theory]
        [InlineData(Keys.Left, -1, 0)]
        [InlineData(Keys.Right, 1, 0)]
        [InlineData(Keys.Up, 0, -1)]
        [InlineData(Keys.Down, 0, 1)]
        public void AnArrowKeyMovesOwnShipATenthOfTheRangeItsWay(Keys key, int dx, int dy)
        {
            using (var radar = new RadarWindow())
            {
                radar.Transmit();
                radar.Canvas.Orientation = OrientationEnum.HeadUp;
                radar.Canvas.PositionMode = PositionEnum.LookAhead;
                RadarWindow.Pump();
                Point before = OwnShip(radar);
                GlobePoint centre = radar.Canvas.Center;

                // A key switches to Offset and moves the centre by a tenth of the range, to the
                // metre, while own ship moves on screen in the key's direction.
                radar.Key(key);

                Point after = OwnShip(radar);
                Assert.Equal(PositionEnum.Offset, radar.Canvas.PositionMode);
                Assert.Equal(radar.Canvas.Range / 10, GlobeCalc.Instance(Curve.Rhumb).Length(centre, radar.Canvas.Center).InMeters, 0);
                Assert.Equal(dx, Math.Sign(after.X - before.X));
                Assert.Equal(dy, Math.Sign(after.Y - before.Y));
            }
        }

        /// <summary>The offset goes no further than the look-ahead share of the range (the host's 50 %).</summary>
        [Fact]
        public void AnOffsetGoesNoFurtherThanHalfTheRangeAndTrueMotionDropsIt()
        {
            using (var radar = new RadarWindow())
            {
                radar.Transmit();
                // Asks for own ship at the top-left pixel; the offset is held to half the range,
                // so PPIOffsetDistanceInM and the vessel-to-centre distance both come to Range /
                // 2.
                radar.Canvas.OffsetChanged(new Point(0, 0));
                RadarWindow.Pump();

                Assert.Equal(PositionEnum.Offset, radar.Canvas.PositionMode);
                Assert.Equal(radar.Canvas.Range / 2, radar.Canvas.PPIOffsetDistanceInM, 3);
                Assert.Equal(radar.Canvas.Range / 2, GlobeCalc.Instance(Curve.Rhumb).Length(radar.Canvas.VesselPosition, radar.Canvas.Center).InMeters, 0);

                // Setting true motion drops the offset and returns the position mode to Center,
                // with no pump before the check.
                radar.Canvas.MotionMode = MotionEnum.True;
                Assert.Equal(PositionEnum.Center, radar.Canvas.PositionMode);
            }
        }
    }
}
