/*
 * Builds the controller's full table of menu and control callbacks as one ordered ArrayList. Each
 * entry wraps one of this controller's methods in an offline-handling wrapper, passes true to its
 * constructor, and takes the wrapper's EventHandler delegate. Four wrapper kinds are used:
 * multi-changed, value-changed, multi-clicked and plain. The entries are grouped roughly by screen
 * or feature: panel navigation, gain, sea clutter, FTC, display toggles, the two VRM/EBL sets,
 * MARPA targets, the two guard zones, waypoints, alignment, offsets, context menus and
 * safe-distance settings. The list has no keys, so an entry is found only by its position, and the
 * order written here is the contract.
 */
using System;
using System.Collections;


using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.OfflineHandling;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Common.UserContext;
using Torrimex.Obdatra.Configuration;
using Torrimex.Obdatra.Applications.Common;

namespace Torrimex.Obdatra.Applications.Radar
{
    public sealed partial class RadarController : ControllerBase
    {    

        #region GetApplicationMenuDelegates()

        /// <summary>
        /// Every call builds new wrapper objects for every entry and a new list, so calling it
        /// twice gives two independent tables. Nothing is cached on the controller by this method.
        /// Whoever calls it owns the returned list and decides how the positions are bound to menu
        /// items.
        /// </summary>
        private ArrayList GetApplicationMenuDelegates()
        {
            // The array is typed Delegate[] so that delegates of different handler types can sit
            // side by side. A consumer that pulls an entry out of the list gets a plain Delegate
            // and must cast it to the handler type its slot holds; a wrong cast fails at run time,
            // not at compile time. Inserting, removing or reordering any line shifts the index of
            // every entry after it. For example, adding one handler near the top moves each later
            // handler, such as the last one for the guard-zone sensitivity start, one slot further
            // down, so any code that reaches an entry by index would then reach its neighbour. New
            // handlers are therefore safest appended at the end. One slot, between the CPA graphic
            // entry and the vector-reference entry, is a literal null rather than a handler;
            // removing it would shift everything after it by one.
            Delegate[] applicationControlDelegates = new Delegate[]
                {
                    
                    new OfflineHandlingMultiChangedEventHandler(this.DummyDelegate0, true).EventHandler,
                     
                    new OfflineHandlingMultiChangedEventHandler(this.GoToMainMenuPanel, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.GoToAdjustRadarPanel, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.GoToPresentationPanel, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.GoToRangeBearingPanel, true).EventHandler,
                    
                    new OfflineHandlingMultiChangedEventHandler(this.GoToVRMEBL1Panel, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.GoToFloatingEBL1Panel, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.GoToVRMEBL2Panel, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.GoToFloatingEBL2Panel, true).EventHandler,
                    
                    new OfflineHandlingMultiChangedEventHandler(this.GoToOrientationPanel, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.GoToSetOffsetPanel, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.GoToAcquireTargetPanel, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.GoToMonitorTargetsPanel, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.GoToCancelMARPATargetPanel, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.GoToShowMARPADataPanel, true).EventHandler,
                     new OfflineHandlingMultiChangedEventHandler(this.ShowMARPAListDialog, true).EventHandler,
                     new OfflineHandlingMultiChangedEventHandler(this.GoToMARPAOptionsPanel, true).EventHandler,
                     new OfflineHandlingMultiChangedEventHandler(this.GoToMonitorZonesPanel, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.GoToSetupZone1Panel, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.GoToSetupZone2Panel, true).EventHandler,
                     new OfflineHandlingMultiChangedEventHandler(this.GoToWayPointsRoutesPanel, true).EventHandler,

                    new OfflineHandlingMultiChangedEventHandler(this.DoGainMode, true).EventHandler,
                    new OfflineHandlingValueChangedEventHandler(this.DoGainSlide, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoGainCancel, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoGainOK, true).EventHandler,


                    new OfflineHandlingMultiChangedEventHandler(this.DoSeaClutterMode, true).EventHandler,
                    new OfflineHandlingValueChangedEventHandler(this.DoSeaClutterSlide, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoSeaClutterCancel, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoSeaClutterOK, true).EventHandler,
                    
                    new OfflineHandlingValueChangedEventHandler(this.DoFTCLevelSlide, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoFTCLevelCancel, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoFTCLevelOK, true).EventHandler,
                    
                    new OfflineHandlingMultiChangedEventHandler(this.DoExpandTarget, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoTargetTrails, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoClearTrails, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoInterferenceRejection, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoRangeRings, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoEBLReference, true).EventHandler,
                    new OfflineHandlingMultiClickedEventHandler(this.DoHeadingMarkerHide, true).EventHandler, 
                    new OfflineHandlingMultiChangedEventHandler(this.DoHeadingMarkerRestore, true).EventHandler,   
                    new OfflineHandlingMultiChangedEventHandler(this.DoNorthIndicator, true).EventHandler,

                    new OfflineHandlingMultiChangedEventHandler(this.DoShowVRMEBL1, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoVRMEBL1Data, true).EventHandler,
                    new OfflineHandlingMultiClickedEventHandler(this.DoAdjustVRM1ButtonClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoAdjustVRM1CancelClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoAdjustVRM1OKClick, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoAdjustVRM1, true).EventHandler, 
                    new OfflineHandlingMultiClickedEventHandler(this.DoAdjustEBL1ButtonClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoAdjustEBL1CancelClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoAdjustEBL1OKClick, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoAdjustEBL1, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoCentreEBL1, true).EventHandler,

                    new OfflineHandlingMultiChangedEventHandler(this.DoShowVRMEBL2, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoVRMEBL2Data, true).EventHandler,
                    new OfflineHandlingMultiClickedEventHandler(this.DoAdjustVRM2ButtonClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoAdjustVRM2CancelClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoAdjustVRM2OKClick, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoAdjustVRM2, true).EventHandler, 
                    new OfflineHandlingMultiClickedEventHandler(this.DoAdjustEBL2ButtonClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoAdjustEBL2CancelClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoAdjustEBL2OKClick, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoAdjustEBL2, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoCentreEBL2, true).EventHandler,
                    
                    new OfflineHandlingMultiChangedEventHandler(this.DoRadarOrientation, true).EventHandler,  
                    
                    new OfflineHandlingMultiChangedEventHandler(this.DoMotionMode, true).EventHandler,   
                    new OfflineHandlingMultiChangedEventHandler(this.DoResetTMPosition, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoPosition, true).EventHandler, 
                    new OfflineHandlingMultiChangedEventHandler(this.DoTargetType, true).EventHandler , 
                    new OfflineHandlingMultiChangedEventHandler(this.DoShowTargetHistory, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoCancelAllTargets, true).EventHandler,

                    new OfflineHandlingMultiChangedEventHandler(this.DoHideMARPAData, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoShowCPAGraphic, true).EventHandler,
                    null,
                    new OfflineHandlingMultiChangedEventHandler(this.DoVectorReference, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoVectorLength, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoSafeDistanceOkClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoSafeDistanceCancelClick, true).EventHandler,
                    new OfflineHandlingMultiClickedEventHandler(this.DoSafeDistanceClick, true).EventHandler,
                    new OfflineHandlingValueChangedEventHandler(this.DoSafeDistanceChanged, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoTimeToSafeDistanceOKClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoTimeToSafeDistanceCancelClick, true).EventHandler,
                    new OfflineHandlingMultiClickedEventHandler(this.DoTimeToSafeDistanceOpen, true).EventHandler,
                    new OfflineHandlingValueChangedEventHandler(this.DoTimeToSafeDistance, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoShowSafeRing, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoShowTargetHistory2, true).EventHandler,

                    
                    new OfflineHandlingMultiChangedEventHandler(this.DoGuardZone1, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoGuardZone2, true).EventHandler,
                    new OfflineHandlingValueChangedEventHandler(this.DoGuardZoneSensitivitySlide, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoGuardZoneSensitivityCancel, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoGuardZoneSensitivityOK, true).EventHandler,

                    new OfflineHandlingMultiChangedEventHandler(this.DoZone1Shape, true).EventHandler,
                    new OfflineHandlingMultiClickedEventHandler(this.DoZone1AdjustRangeButtonClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoZone1AdjustRangeCancelClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoZone1AdjustRangeOKClick, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoZone1AdjustRange, true).EventHandler,
                    new OfflineHandlingMultiClickedEventHandler(this.DoZone1AdjustBearingButtonClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoZone1AdjustBearingCancelClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoZone1AdjustBearingOKClick, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoZone1AdjustBearing, true).EventHandler,
                    new OfflineHandlingMultiClickedEventHandler(this.DoZone1AdjustDepthButtonClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoZone1AdjustDepthCancelClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoZone1AdjustDepthOKClick, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoZone1AdjustDepth, true).EventHandler,
                    new OfflineHandlingMultiClickedEventHandler(this.DoZone1AdjustWidthButtonClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoZone1AdjustWidthCancelClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoZone1AdjustWidthOKClick, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoZone1AdjustWidth, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoZone1Alarm, true).EventHandler,

                    new OfflineHandlingMultiChangedEventHandler(this.DoZone2Shape, true).EventHandler,
                    new OfflineHandlingMultiClickedEventHandler(this.DoZone2AdjustRangeButtonClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoZone2AdjustRangeCancelClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoZone2AdjustRangeOKClick, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoZone2AdjustRange, true).EventHandler,
                    new OfflineHandlingMultiClickedEventHandler(this.DoZone2AdjustBearingButtonClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoZone2AdjustBearingCancelClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoZone2AdjustBearingOKClick, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoZone2AdjustBearing, true).EventHandler,
                    new OfflineHandlingMultiClickedEventHandler(this.DoZone2AdjustDepthButtonClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoZone2AdjustDepthCancelClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoZone2AdjustDepthOKClick, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoZone2AdjustDepth, true).EventHandler,
                    new OfflineHandlingMultiClickedEventHandler(this.DoZone2AdjustWidthButtonClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoZone2AdjustWidthCancelClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoZone2AdjustWidthOKClick, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoZone2AdjustWidth, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoZone2Alarm, true).EventHandler,

                    new OfflineHandlingMultiChangedEventHandler(this.DoShowActiveWaypoint, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoShowActiveRoute, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoShowWaypointsRoutesDetails, true).EventHandler,

                    new OfflineHandlingMultiChangedEventHandler(this.DoRadarOnOff, true).EventHandler,
                    
                    new OfflineHandlingMultiClickedEventHandler(this.DoBearingAlignmentButtonClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoBearingAlignmentCancel, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoBearingAlignmentOK, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoBearingAlignment, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.PopIHAndGoToMainMenu, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.ReturnFromFloatingEBL1, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.ReturnFromFloatingEBL2, true).EventHandler,
                     new OfflineHandlingMultiChangedEventHandler(this.ReturnFromSettingOffset, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.ReturnFromBearingAlignment, true).EventHandler,
                     new OfflineHandlingMultiChangedEventHandler(this.ReturnFromAcquireTarget, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.ReturnFromCancellTarget, true).EventHandler,
                    

                    new OfflineHandlingMultiClickedEventHandler(this.DoGainButtonClick, true).EventHandler,    
                    new OfflineHandlingMultiClickedEventHandler(this.DoSeaButtonClick, true).EventHandler,  
                    new OfflineHandlingMultiClickedEventHandler(this.DoFTCButtonClick, true).EventHandler,  
                    new OfflineHandlingMultiClickedEventHandler(this.DoRadarOnOffButtonClick, true).EventHandler, 
                    new OfflineHandlingMultiChangedEventHandler(this.ReturnFromGuardZones, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoPalette, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.GoToMARPA, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.GoToInstallationPanel, true).EventHandler,
                    new OfflineHandlingMultiClickedEventHandler(this.DoRangeOffsetButtonClick, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoRangeOffsetCancel, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoRangeOffsetOK, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoRangeOffset, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.ReturnFromInstallationPanel, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoZone1AdjustRangeAutoClosing, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoZone1AdjustBearingAutoClosing, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoZone1AdjustDepthAutoClosing, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoZone1AdjustWidthAutoClosing, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoZone2AdjustRangeAutoClosing, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoZone2AdjustBearingAutoClosing, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoZone2AdjustDepthAutoClosing, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoZone2AdjustWidthAutoClosing, true).EventHandler,

                    

                    new OfflineHandlingEventHandler(this.DoGainClose, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoSeaClose, true).EventHandler,
                    new OfflineHandlingEventHandler(this.DoFTCClose, true).EventHandler,

                    new OfflineHandlingMultiChangedEventHandler(this.ReturnFromShowTargetData, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoAcquireTarget, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoPlaceWaypoint, true).EventHandler,
                    
                    new OfflineHandlingMultiChangedEventHandler(this.DoPlaceVRMEBL, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoPlaceGuardZone, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.BackFromContextMenu, true).EventHandler,

                    new OfflineHandlingMultiChangedEventHandler(this.DoPlaceGuardZone1, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoPlaceGuardZone2, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoPlaceVRMEBL1, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoPlaceVRMEBL2, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoCancelTarget, true).EventHandler,
                    new OfflineHandlingMultiChangedEventHandler(this.DoReturnFromContextMARPAMenu, true).EventHandler,
                    
                    new OfflineHandlingMultiChangedEventHandler(this.DoShowTargetData, true).EventHandler,
                    
                     new OfflineHandlingMultiChangedEventHandler(this.DoShowCPA, true).EventHandler,

                    new OfflineHandlingEventHandler(this.DoSafeDistanceClose, true).EventHandler,
                    new OfflineHandlingValueChangedEventHandler(this.DoSafeDistanceChangedUp, true).EventHandler,
                    
                    new OfflineHandlingEventHandler(this.DoSafeTimeClose, true).EventHandler,
                    new OfflineHandlingValueChangedEventHandler(this.DoSafeTimeChangedUp, true).EventHandler,
                    
                    new OfflineHandlingMultiChangedEventHandler(this.DoRestoreToFactoryDefaults, true).EventHandler,
                    new OfflineHandlingMultiClickedEventHandler(this.DoStartGZSensitivity, true).EventHandler
                    
                };

            // An ArrayList built empty and filled from the array keeps the same element order as
            // the array, so list index and array index match for every entry. ArrayList accepts
            // null elements, so the null slot stays in the list at its own position.
            ArrayList items = new ArrayList();
                    // AddRange appends the array's elements in order and copies the delegate
                    // references, not the delegates themselves, so the array and the list point at
                    // the same delegate objects. Because the array is a local that is never
                    // returned, the list becomes the only thing still holding these wrappers'
                    // delegates once the method exits.
                    items.AddRange(applicationControlDelegates);
            return items;    
        }

        #endregion
    }
}
