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
        private const string Panel = "WaypointsRoutesPanel";

        [Fact]
        public void WaypointsAndRoutesPanelShowsTheActiveRouteItsWaypointAndDetails()
        {
            SharedModuleManager.RadarHandler.Status = RadarStatusEnum.StandBy; // the details follow the route's channels from the next transmission on
            using (var radar = new RadarWindow())
            {
                radar.Transmit();
                radar.Click("MainPanel", "btnGoToWaypointsRoutesPanel");
                Assert.Equal(Panel, radar.Menu.CurrentPanelName);

                Show(radar, "On", "On", "On");
                RadarRouteShape route = radar.Shape<RadarRouteShape>("RouteData");
                Assert.True(route.DisplayRoute && route.DisplayAWpt && route.DisplayDetails);
                Assert.True(radar.Canvas.GetLayer("RouteData").Enabled);
                Assert.True(radar.Canvas.GetLayer("RouteDetails").Enabled);
                Assert.Contains("WPT " + NextPoint().Name, route.Details);
                Assert.Matches(@"RNG \d+\.\d\dNM", route.Details);
                Assert.Matches(@"BRG \d{3}°", route.Details);
                Assert.Matches(@"TTG \d\d:\d\d:\d\d", route.Details);

                Show(radar, "Off", "Off", "Off");
                Assert.False(route.DisplayRoute || route.DisplayAWpt || route.DisplayDetails);
                Assert.False(radar.Canvas.GetLayer("RouteData").Enabled);
                Assert.Equal("Off", radar.Button(Panel, "btnShowActiveRoute").DomainData);
            }
        }

        [Fact]
        public void PlaceWaypointFromTheContextMenuCreatesAWaypointAtTheClickedPointAndShowsIt()
        {
            using (var radar = new RadarWindow())
            {
                radar.Transmit();
                radar.Click("MainPanel", "btnGoToWaypointsRoutesPanel");
                Point at = new Point(radar.Canvas.Width / 4, radar.Canvas.Height * 3 / 4);
                GlobePoint clicked = radar.Canvas.GetContext().ToGlobe(at);

                radar.ClickAt(at);
                Assert.Equal("ContextPanel", radar.Menu.CurrentPanelName);
                radar.Click("ContextPanel", "btnPlaceWaypoint");

                Assert.Equal(Panel, radar.Menu.CurrentPanelName);
                RoutePoint next = NextPoint();
                UserObject waypoint = SharedModuleManager.UserObjectHandler.UserObject(next.WaypointID);
                Assert.NotNull(waypoint);
                Assert.StartsWith("Waypoint", waypoint.Name);
                Assert.True(GlobeCalc.Instance(Curve.Rhumb).Length(clicked, waypoint.Position).InMeters < 1);
                Assert.Equal(at, radar.Canvas.GetContext().ToDev(waypoint.Position));
                Assert.Contains(radar.Canvas.GetLayer("RouteDetails").FindAll().OfType<RadarUserObjectShape>(), s => s.ID == waypoint.ID);
                Assert.Contains(radar.Canvas.GetLayer("RouteData").FindAll().OfType<RadarRoutePointShape>(), s => s.RoutePointID == next.ID);
                Assert.True(radar.Canvas.GetLayer("RouteData").Enabled);
                Assert.True(radar.Canvas.ActiveWaypointOn && radar.Canvas.ActiveRouteDetailsOn);
                Assert.True(radar.Canvas.GetMarkerPosition().IsEmpty);
            }
        }

        [Fact]
        public void StatusBarShowsTheCursorSwitchesItsSystemAndTheTrackingSupport()
        {
            using (var radar = new RadarWindow())
            {
                radar.Transmit();
                GlobePoint own = SharedModuleManager.VoyageHandler.Position;
                GlobePoint point = GlobeCalc.Instance(Curve.Rhumb).Travel(own, Angle.Deg(120), Distance.NM(1));
                MoveMouse(radar, radar.Canvas.GetContext().ToDev(point));
                Assert.Matches(@"Cursor: 1\.0\d NM 1(19|20|21)°", radar.StatusPanel(5));

                ClickStatusPanel(radar, 5);
                Assert.Matches(@"Cursor: 37°\d\d\.\d{3}'S 174°\d\d\.\d{3}'E", radar.StatusPanel(5));
                ClickStatusPanel(radar, 5);
                Assert.Contains(" NM ", radar.StatusPanel(5));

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
                Form form = Application.OpenForms.OfType<PropertiesForm>().Single();
                TabControl tabs = form.Controls.OfType<TabControl>().Single();
                Assert.Equal(new[] { "PPIController", "RDebug", "GuardZones" },
                    tabs.TabPages.Cast<TabPage>().Select(p => p.Text).Where(t => t == "PPIController" || t.StartsWith("RDebug") || t == "GuardZones"));
                object debug = tabs.TabPages.Cast<TabPage>().Single(p => p.Text == "RDebug").Controls.OfType<PropertyGrid>().Single().SelectedObject;
                Layer layer = radar.Canvas.GetLayer("Debug");

                SetSetting(debug, "OffsetAreaEnable", true);
                SetSetting(debug, "CenterAreaEnable", true);
                Assert.True(layer.FindAll().OfType<OffsetBoundsSymbol>().Single().On);
                Assert.True(layer.FindAll().OfType<CenterBoundsSymbol>().Single().On);
                Assert.False(layer.FindAll().OfType<LookAheadBoundsSymbol>().Single().On);
                Assert.True(layer.Enabled);

                SetSetting(debug, "DebugEnable", false);
                Assert.False(layer.Enabled);
                form.Close();
            }
        }

        private static void Show(RadarWindow radar, string waypoint, string route, string details)
        {
            radar.Choose(Panel, "btnShowActiveWaypoint", waypoint);
            radar.Choose(Panel, "btnShowActiveRoute", route);
            radar.Choose(Panel, "btnShowWaypointsRoutesDetails", details);
            RadarWindow.Pump(); // the next reading of the route's channels
        }

        private static RoutePoint NextPoint()
        {
            VoyageHandler voyage = SharedModuleManager.VoyageHandler;
            Route route = SharedModuleManager.RouteHandler.Route(voyage.CurrentRouteID);
            return route.Point(route.IndexOf(voyage.CurrentRoutePointID));
        }

        private static void SetSetting(object group, string name, object value)
        {
            TypeDescriptor.GetProperties(group).Find(name, false).SetValue(group, value);
            RadarWindow.Pump();
        }

        /// <summary>The mouse comes onto the canvas and moves to the pixel.</summary>
        private static void MoveMouse(RadarWindow radar, Point at)
        {
            Invoke(typeof(Control), radar.Canvas, "OnMouseEnter", System.EventArgs.Empty);
            Invoke(typeof(Control), radar.Canvas, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, at.X, at.Y, 0));
            RadarWindow.Pump();
        }

        private static void ClickStatusPanel(RadarWindow radar, int index)
        {
            StatusBar bar = radar.Pane.infoStatusBar1;
            Invoke(typeof(StatusBar), bar, "OnPanelClick",
                new StatusBarPanelClickEventArgs(bar.Panels[index], MouseButtons.Left, 1, 0, 0));
            RadarWindow.Pump();
        }

        private static void Invoke(System.Type type, object target, string method, object e)
        {
            type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new[] { e });
        }
    }
}
