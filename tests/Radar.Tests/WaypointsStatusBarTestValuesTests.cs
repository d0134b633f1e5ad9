/*
 * Tests a radar window from outside: each test builds a RadarWindow, starts transmitting, moves
 * through menu panels by clicking named buttons, changes settings, then checks canvas layers,
 * shapes, status bar text and the static SharedModuleManager handlers. Those handlers hold state
 * across windows, so tests that change state either reset it first or restore it before they end.
 * After each simulated input, RadarWindow.Pump runs before anything is read. Private helpers at
 * the end raise protected WinForms events by reflection, find the active route point, set
 * property-grid settings and sample canvas pixels.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.Radar;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Toolkit.SettingsPanel;
using Xunit;
using ButtonState = Torrimex.Obdatra.Common.UI.ButtonState;

namespace Radar.Tests
{
    public class WaypointsStatusBarTestValuesTests
    {
        /// <summary>
        /// Name of the waypoints and routes menu panel, used both to look up its buttons and to
        /// check which panel is current.
        /// </summary>
        private const string Panel = "WaypointsRoutesPanel";

        [Fact]
        public void WaypointsAndRoutesPanelShowsTheActiveRouteItsWaypointAndDetails()
        {
            SharedModuleManager.RadarHandler.Status = RadarStatusEnum.StandBy; // the details follow the route's channels from the next transmission on
            using (var radar = new RadarWindow())
            {
                // Transmit comes first because the route layers are checked as enabled, and
                // another test shows that standby disables them.
                radar.Transmit();
                radar.Click("MainPanel", "btnGoToPresentationPanel");
                radar.Click("PresentationPanel", "btnGoToWaypointsRoutesPanel");
                Assert.Equal(Panel, radar.Menu.CurrentPanelName);

                Show(radar, "On", "On", "On");
                RadarRouteShape route = radar.Shape<RadarRouteShape>("RouteData");
                Assert.True(route.DisplayRoute && route.DisplayAWpt && route.DisplayDetails);
                Assert.True(radar.Canvas.GetLayer("RouteData").Enabled);
                Assert.True(radar.Canvas.GetLayer("RouteDetails").Enabled);
                // The details text must name the active route point and give range with two
                // decimals in NM, a three-digit bearing with a degree sign, and time to go as
                // hh:mm:ss.
                Assert.Contains("WPT " + NextPoint().Name, route.Details);
                Assert.Matches(@"RNG \d+\.\d\dNM", route.Details);
                Assert.Matches(@"BRG \d{3}°", route.Details);
                Assert.Matches(@"TTG \d\d:\d\d:\d\d", route.Details);
                // The details box must be drawn in the top-left corner and must still be there
                // after Keys.Add; Keys.Subtract follows before the switches are turned off.
                Assert.True(TextInTheTopLeftCorner(radar));
                radar.Key(Keys.Add);
                Assert.True(TextInTheTopLeftCorner(radar));
                radar.Key(Keys.Subtract);

                // With all three switches off, the flags, the RouteData layer and the corner box
                // all go away, and the route button's DomainData reads "Off".
                Show(radar, "Off", "Off", "Off");
                Assert.False(route.DisplayRoute || route.DisplayAWpt || route.DisplayDetails);
                Assert.False(radar.Canvas.GetLayer("RouteData").Enabled);
                Assert.False(TextInTheTopLeftCorner(radar));
                Assert.Equal("Off", radar.Button(Panel, "btnShowActiveRoute").DomainData);
            }
        }

        [Fact]
        public void PlaceWaypointFromTheContextMenuCreatesAWaypointAtTheClickedPointAndShowsIt()
        {
            using (var radar = new RadarWindow())
            {
                radar.Transmit();
                radar.Click("MainPanel", "btnGoToPresentationPanel");
                radar.Click("PresentationPanel", "btnGoToWaypointsRoutesPanel");
                // A point in the lower-left quarter, for example (200, 450) on an 800x600 canvas,
                // turned into a globe position before the click so the new waypoint can be
                // compared with it.
                Point at = new Point(radar.Canvas.Width / 4, radar.Canvas.Height * 3 / 4);
                GlobePoint clicked = radar.Canvas.GetContext().ToGlobe(at);

                // Clicking the canvas here opens ContextPanel rather than staying on the waypoints
                // panel.
                radar.ClickAt(at);
                Assert.Equal("ContextPanel", radar.Menu.CurrentPanelName);
                radar.Click("ContextPanel", "btnPlaceWaypoint");

                Assert.Equal(Panel, radar.Menu.CurrentPanelName);
                // The placed waypoint becomes the voyage's active route point, so its user object
                // is found through that point's WaypointID.
                RoutePoint next = NextPoint();
                UserObject waypoint = SharedModuleManager.UserObjectHandler.UserObject(next.WaypointID);
                Assert.NotNull(waypoint);
                Assert.StartsWith("Waypoint", waypoint.Name);
                // The waypoint must lie within one metre, on a rhumb line, of the clicked position
                // and must map back to the exact clicked pixel.
                Assert.True(GlobeCalc.Instance(Curve.Rhumb).Length(clicked, waypoint.Position).InMeters < 1);
                Assert.Equal(at, radar.Canvas.GetContext().ToDev(waypoint.Position));
                Assert.Contains(radar.Canvas.GetLayer("RouteDetails").FindAll().OfType<RadarUserObjectShape>(), s => s.ID == waypoint.ID);
                Assert.Contains(radar.Canvas.GetLayer("RouteData").FindAll().OfType<RadarRoutePointShape>(), s => s.RoutePointID == next.ID);
                Assert.True(radar.Canvas.GetLayer("RouteData").Enabled);
                // Placing a waypoint turns on the active waypoint and the details, and leaves no
                // marker position set.
                Assert.True(radar.Canvas.ActiveWaypointOn && radar.Canvas.ActiveRouteDetailsOn);
                Assert.True(radar.Canvas.GetMarkerPosition().IsEmpty);
                Assert.Equal("On", radar.Button(Panel, "btnShowActiveWaypoint").AdditionalButtonText);
                Assert.Equal("On", radar.Button(Panel, "btnShowWaypointsRoutesDetails").AdditionalButtonText);
                radar.Choose(Panel, "btnShowWaypointsRoutesDetails", "Off");
                Assert.False(radar.Canvas.GetLayer("RouteDetails").Enabled);
            }
        }

        [Fact]
        public void StatusBarShowsTheCursorSwitchesItsSystemAndTheTrackingSupport()
        {
            using (var radar = new RadarWindow())
            {
                radar.Transmit();
                GlobePoint own = SharedModuleManager.VoyageHandler.Position;
                // A point 1 NM from own ship at 120°; the pattern accepts 1.0x NM and 119 to 121°
                // because the readout is rounded.
                GlobePoint point = GlobeCalc.Instance(Curve.Rhumb).Travel(own, Angle.Deg(120), Distance.NM(1));
                MoveMouse(radar, radar.Canvas.GetContext().ToDev(point));
                Assert.Matches(@"Cursor: 1\.0\d NM 1(19|20|21)°", radar.StatusPanel(5));

                // Clicking panel 5 switches the cursor readout to latitude and longitude, and the
                // pattern only matches a cursor at 37° S and 174° E. A second click brings back
                // range and bearing.
                ClickStatusPanel(radar, 5);
                Assert.Matches(@"Cursor: 37°\d\d\.\d{3}'S 174°\d\d\.\d{3}'E", radar.StatusPanel(5));
                ClickStatusPanel(radar, 5);
                Assert.Contains(" NM ", radar.StatusPanel(5));

                // Panel 4 toggles tracking support: the MARPA button is Disabled when support was
                // on before the click and Normal otherwise. The second click puts the shared value
                // back as it was.
                bool tracking = SharedModuleManager.RadarHandler.IsMARPASupported;
                ClickStatusPanel(radar, 4);
                Assert.Equal(!tracking, SharedModuleManager.RadarHandler.IsMARPASupported);
                Assert.Equal(tracking ? ButtonState.Disabled : ButtonState.Normal, radar.Button("MainPanel", "btnGoToMARPAPanel").State);
                ClickStatusPanel(radar, 4);
                Assert.Equal(tracking, SharedModuleManager.RadarHandler.IsMARPASupported);
            }
        }

        [Fact]
        public void F2OpensTheTestValuesFormWhoseDebugSettingsSwitchTheDebugSymbols()
        {
            using (var radar = new RadarWindow())
            {
                radar.Transmit();
                radar.Key(Keys.F2);
                // Single fails unless F2 opened exactly one PropertiesForm.
                Form form = Application.OpenForms.OfType<PropertiesForm>().Single();
                TabControl tabs = form.Controls.OfType<TabControl>().Single();
                // Only the tabs named PPIController or GuardZones, or starting with RDebug, are
                // kept, in tab order, and exactly these three must appear in this order.
                Assert.Equal(new[] { "PPIController", "RDebug", "GuardZones" },
                    tabs.TabPages.Cast<TabPage>().Select(p => p.Text).Where(t => t == "PPIController" || t.StartsWith("RDebug") || t == "GuardZones"));
                // The object shown in the RDebug tab's grid is the settings group changed below by
                // property name.
                object debug = tabs.TabPages.Cast<TabPage>().Single(p => p.Text == "RDebug").Controls.OfType<PropertyGrid>().Single().SelectedObject;
                Layer layer = radar.Canvas.GetLayer("Debug");

                // Turning on the offset and centre areas switches on only their symbols: the
                // look-ahead symbol stays off, and the layer as a whole is enabled.
                SetSetting(debug, "OffsetAreaEnable", true);
                SetSetting(debug, "CenterAreaEnable", true);
                Assert.True(layer.FindAll().OfType<OffsetBoundsSymbol>().Single().On);
                Assert.True(layer.FindAll().OfType<CenterBoundsSymbol>().Single().On);
                Assert.False(layer.FindAll().OfType<LookAheadBoundsSymbol>().Single().On);
                Assert.True(layer.Enabled);

                // DebugEnable disables the whole layer whatever the area switches say. The form is
                // closed so that a later Single over open forms still finds only one.
                SetSetting(debug, "DebugEnable", false);
                Assert.False(layer.Enabled);
                form.Close();
            }
        }

        /// <summary>
        /// Each row gives the three switch values, then whether RouteData shows, whether
        /// RouteDetails shows, and whether the text names a WPT. Row two, with the waypoint Off and
        /// the route On, shows both layers but no WPT. The last row, with both Off, shows nothing
        /// even with details On.
        /// </summary>
        [Theory]
        [InlineData("On", "Off", "On", true, true, true)]
        [InlineData("Off", "On", "On", true, true, false)]
        [InlineData("On", "On", "Off", true, false, false)]
        [InlineData("Off", "Off", "On", false, false, false)]
        public void RouteLayersAndDetailsFollowTheWaypointRouteAndDetailsSwitches(string waypoint, string route, string details,
            bool routeShows, bool detailsShow, bool waypointDetails)
        {
            SharedModuleManager.RadarHandler.Status = RadarStatusEnum.StandBy;
            using (var radar = new RadarWindow())
            {
                radar.Transmit();
                radar.Click("MainPanel", "btnGoToPresentationPanel");
                radar.Click("PresentationPanel", "btnGoToWaypointsRoutesPanel");
                Show(radar, waypoint, route, details);

                Assert.Equal(routeShows, radar.Canvas.GetLayer("RouteData").Enabled);
                Assert.Equal(detailsShow, radar.Canvas.GetLayer("RouteDetails").Enabled);
                RadarRouteShape shape = radar.Shape<RadarRouteShape>("RouteData");
                // Only the active waypoint is drawn when the waypoint switch is On and the route
                // switch is Off.
                Assert.Equal(waypoint == "On" && route == "Off", shape.ShowCurrentWaypointOnly);
                // Details can be null; it is treated as empty, so it counts as having no WPT.
                Assert.Equal(waypointDetails, (shape.Details ?? string.Empty).Contains("WPT"));

                // Standby disables RouteData whatever the switches say.
                radar.Choose("MainPanel", "btnRadarOnOff", "StandBy");
                Assert.False(radar.Canvas.GetLayer("RouteData").Enabled);
            }
        }

        [Fact]
        public void CursorPanelShowsTheMarkedPointWhileTheMouseIsOffTheCanvasUntilTheRadarStops()
        {
            using (var radar = new RadarWindow())
            {
                radar.Transmit();
                GlobePoint own = SharedModuleManager.VoyageHandler.Position;
                // Marks a point 2 NM from own ship at 300° by clicking its globe position.
                radar.ClickAt(GlobeCalc.Instance(Curve.Rhumb).Travel(own, Angle.Deg(300), Distance.NM(2)));
                // After the mouse leaves, the readout keeps the marked point; the pattern allows
                // 1.99 or 2.0x NM and 299 to 301°.
                Invoke(typeof(Control), radar.Canvas, "OnMouseLeave", System.EventArgs.Empty);
                RadarWindow.Pump();
                Assert.Matches(@"Cursor: (1\.99|2\.0\d) NM (299|300|301)°", radar.StatusPanel(5));

                // Stopping transmission clears the cursor panel to an empty string.
                radar.Choose("MainPanel", "btnRadarOnOff", "StandBy");
                Assert.Equal(string.Empty, radar.StatusPanel(5));
            }
        }

        /// <summary>
        /// Each row gives a panel, a button, the value to choose, the value to restore, a status
        /// panel index and its expected trimmed text. For example, HeadUp must make panel 2 read
        /// "HeadUp", and NorthUp must then restore the panel's earlier text exactly.
        /// </summary>
        [Theory]
        [InlineData("RangeBearingPanel", "btnRangeRings", "Off", "On", 1, "Rings Off")]
        [InlineData("OrientationPanel", "btnOrientation", "HeadUp", "NorthUp", 2, "HeadUp")]
        [InlineData("OrientationPanel", "btnMotionMode", "True", "Relative", 3, "TrueM")]
        public void StatusPanelsFollowTheirSettings(string panel, string button, string value, string back, int index, string shown)
        {
            using (var radar = new RadarWindow())
            {
                radar.Transmit();
                // Saved untrimmed, so the restored text must match to the character.
                string before = radar.StatusPanel(index);
                radar.Choose(panel, button, value);
                Assert.Equal(shown, radar.StatusPanel(index).Trim());
                radar.Choose(panel, button, back);
                Assert.Equal(before, radar.StatusPanel(index));
            }
        }

        /// <summary>
        /// The debug layer is on while transmitting, off in standby, and on again after a second
        /// Transmit.
        /// </summary>
        [Fact]
        public void DebugSymbolsHideWhileTheRadarDoesNotTransmit()
        {
            using (var radar = new RadarWindow())
            {
                radar.Transmit();
                Layer layer = radar.Canvas.GetLayer("Debug");
                Assert.True(layer.Enabled);
                radar.Choose("MainPanel", "btnRadarOnOff", "StandBy");
                Assert.False(layer.Enabled);
                radar.Transmit();
                Assert.True(layer.Enabled);
            }
        }

        /// <summary>
        /// Sets the waypoint, route and details switches in that order on the waypoints panel.
        /// </summary>
        private static void Show(RadarWindow radar, string waypoint, string route, string details)
        {
            radar.Choose(Panel, "btnShowActiveWaypoint", waypoint);
            radar.Choose(Panel, "btnShowActiveRoute", route);
            radar.Choose(Panel, "btnShowWaypointsRoutesDetails", details);
            RadarWindow.Pump(); // the next reading of the route's channels
        }

        /// <summary>Whether the canvas shows something bright where the route details' box sits.</summary>
        private static bool TextInTheTopLeftCorner(RadarWindow radar)
        {
            // Renders the canvas into a bitmap of its own size and scans the 55 by 35 pixel area
            // from (5, 5) to (59, 39). It returns true at the first pixel brighter than 0.3, and
            // false only after all 1925 pixels are dark.
            using (var bitmap = new Bitmap(radar.Canvas.Width, radar.Canvas.Height))
            {
                radar.Canvas.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
                for (int x = 5; x < 60; x++)
                {
                    for (int y = 5; y < 40; y++)
                    {
                        if (bitmap.GetPixel(x, y).GetBrightness() > 0.3f)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Looks up the voyage's current route by ID, finds the index of the current route point's
        /// ID in it, and returns the point at that index.
        /// </summary>
        private static RoutePoint NextPoint()
        {
            VoyageHandler voyage = SharedModuleManager.VoyageHandler;
            Route route = SharedModuleManager.RouteHandler.Route(voyage.CurrentRouteID);
            return route.Point(route.IndexOf(voyage.CurrentRoutePointID));
        }

        private static void SetSetting(object group, string name, object value)
        {
            // Sets the property through its descriptor, matching the name case-sensitively; a name
            // the group lacks makes Find return null and the call throw.
            TypeDescriptor.GetProperties(group).Find(name, false).SetValue(group, value);
            RadarWindow.Pump();
        }

        /// <summary>The mouse comes onto the canvas and moves to the pixel.</summary>
        private static void MoveMouse(RadarWindow radar, Point at)
        {
            // OnMouseEnter is raised before OnMouseMove, which carries no buttons and no clicks at
            // the given pixel.
            Invoke(typeof(Control), radar.Canvas, "OnMouseEnter", System.EventArgs.Empty);
            Invoke(typeof(Control), radar.Canvas, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, at.X, at.Y, 0));
            RadarWindow.Pump();
        }

        private static void ClickStatusPanel(RadarWindow radar, int index)
        {
            // Panels are indexed from zero; these tests use panel 4 for tracking support and panel
            // 5 for the cursor.
            StatusBar bar = radar.Pane.infoStatusBar1;
            // Simulates a single left click on the panel; the click coordinates are left at zero.
            Invoke(typeof(StatusBar), bar, "OnPanelClick",
                new StatusBarPanelClickEventArgs(bar.Panels[index], MouseButtons.Left, 1, 0, 0));
            RadarWindow.Pump();
        }

        private static void Invoke(System.Type type, object target, string method, object e)
        {
            // Finds the non-public instance method by name alone on the given declaring type, so
            // the name must match exactly one such method. Invoking it still calls any override in
            // the target's own class.
            type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new[] { e });
        }
    }
}
