/*
 * Exercises target acquisition and tracking in a transmitting window: acquiring and cancelling
 * from the menus and canvas clicks, the target list dialog, CPA availability and the safe-distance
 * slider. Start gives each test no targets, a safe distance of 1852 m (one NM) and a safe time of
 * 720 s. At turns a bearing and distance from own ship into a position, which ClickAt converts
 * into a canvas pixel. Targets are created either through the UI or directly on the shared
 * tracker, and the dialogs and symbols are expected to follow it after a Pump.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.Radar;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Xunit;
using ButtonState = Torrimex.Obdatra.Common.UI.ButtonState;

namespace Radar.Tests
{
    public class TargetTrackingTests
    {
        /// <summary>
        /// The tracker comes from a shared module and outlives each window, so its targets and
        /// limits carry over between tests unless Start clears them.
        /// </summary>
        private static RadarTargetHandler Tracker
        {
            get { return SharedModuleManager.RadarTargetHandler; }
        }

        /// <summary>A window transmitting, with no targets and the tracker's default safe distance and time.</summary>
        private static RadarWindow Start()
        {
            var radar = new RadarWindow();
            radar.Transmit();
            // Clears targets left by earlier tests and puts the safe limits back, because the
            // shared tracker keeps them between windows.
            Tracker.DeleteAllTargets();
            Tracker.DangerZoneInM = 1852;
            Tracker.DangerZoneInSec = 720;
            RadarWindow.Pump();
            return radar;
        }

        /// <summary>The position at a true bearing and a distance (NM) from own ship.</summary>
        private static GlobePoint At(double bearing, double nm)
        {
            // Travels along a rhumb line from the voyage position, which the canvas shows as own
            // ship.
            return GlobeCalc.Instance(Curve.Rhumb).Travel(SharedModuleManager.VoyageHandler.Position, Angle.Deg(bearing), Distance.NM(nm));
        }

        private static TargetSymbol Symbol(RadarWindow radar)
        {
            // Returns the first target symbol on the Target layer, or null once every target is
            // cancelled.
            return radar.Shape<TargetSymbol>("Target");
        }

        private static ListView Rows(RadarWindow radar)
        {
            // The top dialog must contain exactly one ListView; Single throws if it has none or
            // several.
            return radar.Pane.TopDialog.Controls.OfType<ListView>().Single();
        }

        [Fact]
        public void TargetsAreAcquiredShownAndCancelledFromTheMenuAndTheCanvas()
        {
            using (var radar = Start())
            {
                radar.Click("MainPanel", "btnGoToMARPAPanel");
                radar.Click("MARPAPanel", "btnGoToAcquireTargetPanel");
                Assert.Equal("Normal", radar.Button("AcquireTargetPanel", "btnTargetType").AdditionalButtonText);
                // The type is chosen before the click, and the panel keeps it: when the panel is
                // reopened later, the button still reads Storm Centre.
                radar.Choose("AcquireTargetPanel", "btnTargetType", "Storm Centre");
                radar.ClickAt(At(90, 1));
                TargetSymbol target = Symbol(radar);
                Assert.Equal(TargetTypeEnum.StormCentre, target.Target.TargetStruct.Type);
                // Acquiring also creates a history symbol on the History layer.
                Assert.NotNull(radar.Shape<TargetHistorySymbol>("History"));
                radar.Click("AcquireTargetPanel", "btnBack");

                radar.Choose("MARPAPanel", "btnShowTargetHistory", "On");
                Assert.True(radar.Canvas.GetLayer("History").Enabled);

                radar.Click("MARPAPanel", "btnGoToShowMARPADataPanel");
                // On the Show MARPA Data panel, a click on the target selects it, so the following
                // choices apply to that target.
                radar.ClickAt(At(90, 1));
                radar.Choose("ShowMARPADataPanel", "btnShowCPAGraphic", "On");
                Assert.True(target.ShowDetails && target.ShowCPA);
                radar.Click("ShowMARPADataPanel", "btnHideMARPAData");
                Assert.False(target.ShowDetails);
                radar.Click("ShowMARPADataPanel", "btnBack");

                radar.Click("MARPAPanel", "btnGoToMARPAOptionsPanel");
                radar.Choose("MARPAOptionsPanel", "btnVectorReference", "True");
                Assert.Equal(VectorRefEnum.True, radar.Canvas.VectorRef);
                // A target that was just acquired and stays still is expected to show zero speed.
                Assert.Equal(0, target.Motion.Speed.InKnots);
                radar.Choose("MARPAOptionsPanel", "btnShowSafeRing", "On");
                Assert.True(radar.Shape<SafeZoneSymbol>("Common").On);
                // Dragging from the safe ring at 1 NM north out to 2 NM sets the safe distance to
                // about 3704 m (2 × 1852), within 40 m. The still target at 1 NM now lies inside
                // it and is flagged dangerous.
                radar.Drag(radar.Canvas.GetContext().ToDev(At(0, 1)), radar.Canvas.GetContext().ToDev(At(0, 2)));
                Assert.InRange(Tracker.DangerZoneInM, 3704 - 40, 3704 + 40);
                Assert.True(target.Target.TargetStruct.Dangerous);
                radar.Click("MARPAOptionsPanel", "btnBack");

                radar.Click("MARPAPanel", "btnGoToAcquireTargetPanel");
                Assert.Equal("Storm Centre", radar.Button("AcquireTargetPanel", "btnTargetType").AdditionalButtonText);
                // The second click creates another Storm Centre, because the chosen type is kept.
                radar.ClickAt(At(270, 1));
                Assert.Equal(2, Tracker.GetTargets().Values.Count(t => t.TargetStruct.Type == TargetTypeEnum.StormCentre));
                radar.Click("AcquireTargetPanel", "btnBack");

                radar.Click("MARPAPanel", "btnGoToCancelMARPATargetPanel");
                // On the cancel panel, each click on a target cancels the target there; two clicks
                // remove both targets.
                radar.ClickAt(At(90, 1));
                radar.ClickAt(At(270, 1));
                Assert.Empty(Tracker.GetTargets());
                radar.Click("CancelMARPATargetPanel", "btnBack");
                radar.Click("MARPAPanel", "btnBack");

                // With no panel open, a click on empty water opens ContextPanel and a click on a
                // target opens ContextMARPAPanel. Making a choice in either one returns the menu
                // to MainPanel.
                radar.ClickAt(At(135, 1));
                Assert.Equal("ContextPanel", radar.Menu.CurrentPanelName);
                radar.Click("ContextPanel", "btnDoAcquireTarget");
                target = Symbol(radar);
                Assert.NotNull(target);
                radar.ClickAt(At(135, 1));
                Assert.Equal("ContextMARPAPanel", radar.Menu.CurrentPanelName);
                radar.Choose("ContextMARPAPanel", "btnShowMARPAData", "On");
                Assert.True(target.ShowDetails);
                Assert.Equal("MainPanel", radar.Menu.CurrentPanelName);
                radar.ClickAt(At(135, 1));
                radar.Click("ContextMARPAPanel", "btnCancelTarget");
                Assert.Null(Symbol(radar));
                Assert.Equal("MainPanel", radar.Menu.CurrentPanelName);
            }
        }

        [Fact]
        public void TheListDialogFollowsTheTrackersUpdatesAndCancelsSelectedOrAll()
        {
            using (var radar = Start())
            {
                // The target is acquired on the tracker directly, without any click, so the list
                // must build its rows from the tracker.
                Tracker.AcquireTarget(At(90, 2));
                radar.Click("MainPanel", "btnGoToMARPAPanel");
                radar.Click("MARPAPanel", "btnGoToCancelMARPATargetPanel");
                radar.Click("CancelMARPATargetPanel", "btnShowMARPAList");
                var dialog = (NavGridDialog)radar.Pane.TopDialog;
                string first = Tracker.GetTargets().Keys.Single();
                // Each row's Name is the tracker's key for its target; the select and cancel steps
                // below rely on that key.
                Assert.Equal(new[] { first }, Rows(radar).Items.Cast<ListViewItem>().Select(r => r.Name));
                Assert.Equal("Tracking", Rows(radar).Items[0].SubItems[1].Text);
                // Cancel Selected is expected Hidden at this point, before any row has been
                // selected.
                Assert.Equal(ButtonState.Hidden, dialog.DialogMenu.GetButton("MainPanel", "btnCancelSelectedTarget").State);

                // Changing the tracker while the dialog is open should show up in the list after a
                // Pump. The list gains a row, and the first target's status column changes to
                // Dangerous.
                Tracker.AcquireTarget(At(200, 1.5));
                Tracker.DangerZoneInM = 3000;
                RadarWindow.Pump();
                Assert.Equal(2, Rows(radar).Items.Count);
                Assert.Equal("Dangerous", Rows(radar).Items[first].SubItems[1].Text);

                // The row is selected by the tracker key, and the cancel that follows removes only
                // that target.
                dialog.GridSelectRow(first);
                dialog.DialogMenu.GetButton("MainPanel", "btnCancelSelectedTarget").PerformClick();
                RadarWindow.Pump();
                Assert.False(Tracker.GetTargets().ContainsKey(first));
                Assert.Single(Rows(radar).Items);

                dialog.DialogMenu.GetButton("MainPanel", "btnCancelAllTargets").PerformClick();
                RadarWindow.Pump();
                Assert.Empty(Tracker.GetTargets());
                Assert.Empty(Rows(radar).Items);
            }
        }

        /// <summary>
        /// A target straight after acquisition is the case here. The ContextMARPAPanel button is
        /// Hidden when CPA does not apply, while the same button on the ShowMARPAData panel is
        /// Disabled instead.
        /// </summary>
        [Theory]
        [InlineData(90, true)]   // ahead of the beam: still closing
        [InlineData(225, false)] // astern: the closest point is past
        public void TheCpaIsOfferedOnlyWhileTheClosestPointIsAhead(double bearing, bool applies)
        {
            using (var radar = Start())
            {
                Tracker.AcquireTarget(At(bearing, 1));
                // A click on the target just acquired opens its ContextMARPAPanel.
                radar.ClickAt(At(bearing, 1));

                Assert.Equal("ContextMARPAPanel", radar.Menu.CurrentPanelName);
                Assert.Equal(applies ? ButtonState.Normal : ButtonState.Hidden, radar.Button("ContextMARPAPanel", "btnShowCPAGraphic").State);
                Assert.Equal(applies ? ButtonState.Normal : ButtonState.Disabled, radar.Button("ShowMARPADataPanel", "btnShowCPAGraphic").State);
            }
        }

        /// <summary>
        /// The slider works in NM and the tracker stores metres. For example, 5 gives 9260 m (5 ×
        /// 1852). A value of 0 is raised to 185 m, and the slider then reads 185/1852 ≈ 0.100 to
        /// three places.
        /// </summary>
        [Theory]
        [InlineData(0f, 185)]     // below the tracker's least safe distance
        [InlineData(5f, 9260)]
        [InlineData(10f, 18520)]
        public void TheSafeDistanceSliderWorksInMilesWithinTheTrackersLimits(float miles, int meters)
        {
            using (var radar = Start())
            {
                radar.Click("MainPanel", "btnGoToMARPAPanel");
                radar.Click("MARPAPanel", "btnGoToMARPAOptionsPanel");
                MultiButton button = radar.Button("MARPAOptionsPanel", "btnSafeDistance");
                radar.Click("MARPAOptionsPanel", "btnSafeDistance");
                // The slide changes the tracker at once, before OK; pressing OK keeps the same
                // value.
                button.Slide(miles);
                RadarWindow.Pump();
                Assert.Equal(meters, Tracker.DangerZoneInM);
                Assert.Equal(meters / 1852.0, button.SliderValue, 3);

                button.PressOK();
                RadarWindow.Pump();
                Assert.Equal(meters, Tracker.DangerZoneInM);
            }
        }
    }
}
