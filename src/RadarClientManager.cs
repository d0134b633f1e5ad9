/*
 * Bridges radar UI state and the radar canvas: the constructor builds one display controller per
 * symbol group on a RadarCanvas, uses that same canvas as the IRadarSettings store, and hooks five
 * canvas change events that are forwarded to a RadarController. Settings properties read and write
 * straight through to the canvas, and several setters also push the new value to the matching
 * display controller. Methods marked with the EventHandler attribute receive mediator events;
 * after a disposed check most of them take a lock on this instance and pass the values on to the
 * RadarController, the canvas or a display controller. The Do* request methods turn a clicked
 * globe point into guard zone, target, waypoint or EBL/VRM actions through SharedModuleManager
 * handlers or the controllers. Dispose detaches the canvas events before the base class finishes
 * disposal.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.VoyageControl;
using Torrimex.Toolkit.DisposableBase;
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Obdatra.EventMediatorInterface;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.EventMediatorPublishableEvents.SharedData;
using Torrimex.Obdatra.Common.UnitConversion;

namespace Torrimex.Obdatra.Applications.Radar
{
	/// <summary>
    /// Responcible to change UI depending on one: Request and Radar Canvas.
    /// </summary>
	public class RadarClientManager : Subscriber, IRadarSettings, ISharedTargetUISettings
	{
        /// <summary>
        /// Display controllers carry the DisposableAttribute marker and are all created in the
        /// constructor on the same canvas; the Dispose override below does not release them itself.
        /// </summary>
        [DisposableAttribute] TargetController _TController;
        [DisposableAttribute] VesselController _VController;
        [DisposableAttribute] GZController _GZController;

        /// <summary>
        /// Status bar controller; null checks on it and on the target controller guard calls that
        /// may arrive before or after construction finishes.
        /// </summary>
        [DisposableAttribute] StatusController _SController;
        [DisposableAttribute] CommonSymbolsController _CommonSymbolsController;
        [DisposableAttribute] EBLVRMController _EBLVRMController;
        [DisposableAttribute] WaypointAndRouteController _WRDController;
        [DisposableAttribute] DebugSymbolsController _DController;
        /// <summary>
        /// Same object as _Canvas, viewed through IRadarSettings; every settings property reads and
        /// writes through it, so the canvas holds the only copy of the settings.
        /// </summary>
        IRadarSettings _Settings;
        RadarCanvas _Canvas;
        /// <summary>
        /// Supplied by the caller without a null check; the canvas-event handlers and the first two
        /// mediator handlers test it for null, while the other handlers call it directly.
        /// </summary>
        RadarController _Controller;

        public bool IsEBLOffset()
        {
            // True when the EBL/VRM controller reports its current line as offset from the
            // own-ship center.
            return _EBLVRMController.IsOffset;
        }


        /// <summary>
        /// Clears the offset of whichever EBL/VRM pair is current by going through the
        /// offset-enabled setters, which also select that pair and reset its center.
        /// </summary>
        public void ResetEBL()
        {
            int eblvrm = this._EBLVRMController.GetCurrent();
            // GetCurrent is read as a pair index: 0 means pair 1 and any other value means pair 2,
            // e.g. 1 leads to EBLVRM2OffsetEnabled = false, then SetCurrent(1) and ResetEBLCenter.
            if (eblvrm == 0)
            {
                EBLVRM1OffsetEnabled = false;
            }
            else
            {
                EBLVRM2OffsetEnabled = false;
            }
        }

        #region IRadarUISettings Members

        /// <summary>
        /// Toggles a named canvas layer and redraws immediately so the change shows without waiting
        /// for the next update.
        /// </summary>
        public void LayerEnable(string layerName, bool enable)
        {
            // A missing layer makes GetLayer's result null and the property access throw; that
            // exception, like any other here, is published and swallowed, and the redraw is
            // skipped.
            try
            {
                this._Canvas.GetLayer(layerName).Enabled = enable;
                this._Canvas.Redraw();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception);
            }
        }

        public void CursorCoordinateSystemChanged()
        {
            // Only notifies the status controller, which redraws the cursor readout in the newly
            // preferred coordinate form; a null status controller makes this a no-op.
            if (_SController != null) _SController.PreferedCursorViewChanged();
        }

        /// <summary>
        /// The guard zone methods below pass the zone number and values unchanged to the guard zone
        /// controller.
        /// </summary>
        public void SetGZSelection(byte id, bool selected)
        {
            this._GZController.SetGZSelection(id, selected);
        }

        public void GZSetRange(byte number, int inner, int outer)
        {
            this._GZController.GZSetRange(number, inner, outer);
        }

        public void GZSetBearing(byte number, short bearing)
        {
            this._GZController.GZSetBearing(number, bearing);
        }

        public void GZSetWidth(byte number, short width)
        {
            this._GZController.GZSetWidth(number, width);
        }

        /// <summary>
        /// Index of the EBL/VRM pair currently selected, 0 or 1 in the way ResetEBL and the setters
        /// below use it.
        /// </summary>
        public int GetEBLCurrent()
        {
            return _EBLVRMController.GetCurrent();
        }

        public int GetEBL()
        {
            return _EBLVRMController.GetEBL();
        }

        public int GetVRM()
        {
            return _EBLVRMController.GetVRM();
        }

        /// <summary>
        /// EBL and VRM values are read and written on the controller, not on the settings store.
        /// </summary>
        public void SetVRM(int _value)
        {
            _EBLVRMController.SetVRM(_value);
        }

        public void SetEBL(int _value)
        {
            _EBLVRMController.SetEBL(_value);
        }

        /// <summary>
        /// Switches the current EBL/VRM pair only when that pair is switched on: 0 checks EBLVRM1On
        /// and any other number checks EBLVRM2On.
        /// </summary>
        public void EBLVRMSetCurrent(int number)
        {
            bool enabled = number == 0
                ? this._Settings.EBLVRM1On
                : this._Settings.EBLVRM2On;
            // E.g. number 1 with EBLVRM2On false leaves the current pair unchanged, so keys cannot
            // select a hidden line.
            if (enabled)
                this._EBLVRMController.SetCurrent(number);
        }

        public void ClearTrails()
        {
            _Canvas.ClearTrails();
        }

        /// <summary>
        /// Updates only the safe zone symbol; SafeZoneDistanceChanged also informs the
        /// RadarController.
        /// </summary>
        public void SafeZoneRadiusChanged(int r)
        {
            _CommonSymbolsController.SafeZoneChanged(r);
        }
        #endregion

        #region Delegates
        public delegate void EBLReferenceDelegate(EBLReferenceEnum EBLRef);
        public delegate void LayerEnableDalegate(string layerName, bool enable);
        public delegate void ShapeEnableDalegate(bool enable);
        #endregion

        #region Construct / Destruct
        /// <summary>
        /// The canvas must be a RadarCanvas: the "as" cast yields null otherwise, and the event
        /// hookups below dereference _Canvas.
        /// </summary>
        public RadarClientManager(Torrimex.Obdatra.UICanvas.Canvas canvas, Torrimex.Obdatra.Common.UI.InfoStatusBar info, RadarController controller)
        {
            _Canvas = canvas as RadarCanvas;
            _Controller = controller;

            // All display controllers are created before Subscribe so that any mediator handler it
            // wires up finds them assigned.
            _SController = new StatusController(_Canvas, info);
            this._CommonSymbolsController = new CommonSymbolsController(this._Canvas);
            this._VController = new VesselController(this._Canvas);
            this._TController = new TargetController(this._Canvas);
            this._WRDController = new WaypointAndRouteController(this._Canvas);
            this._EBLVRMController = new EBLVRMController(this._Canvas);
            this._GZController = new GZController(this._Canvas);
            this._DController = new DebugSymbolsController(this._Canvas);

            // The canvas itself is the settings store; the casts to ISharedTargetUISettings
            // further down assume it also implements that interface.
            _Settings = _Canvas;
            Subscribe();

            // Canvas-side changes of heading reliability, orientation, motion, position mode and
            // view are forwarded; Dispose removes these same five handlers.
            _Canvas.CanvasReliableHeadingChangedEvent += new RadarCanvasReliableHeadingChangedDelegate(_Canvas_CanvasReliableHeadingChangedEvent);
            _Canvas.CanvasOrientationChangedEvent += new RadarCanvasOrientationChangedDelegate(_Canvas_OrientationChangedEvent);
            _Canvas.CanvasMotionChangedEvent += new RadarCanvasMotionChangedDelegate(_Canvas_CanvasMotionChangedEvent);
            _Canvas.CanvasPositionModeChangedEvent += new RadarCanvasPositionModeChangedDelegate(_Canvas_CanvasPositionModeChangedEvent);
            _Canvas.UpdateViewEvent += new RadarUpdateViewDelegate(_Canvas_UpdateViewEvent);
        }

        /// <summary>
        /// Runs on every view update and re-derives symbol visibility from the current heading
        /// reliability.
        /// </summary>
        void _Canvas_UpdateViewEvent(object sender, EventArgs e)
        {
            bool hasReliableHeading = SharedModuleManager.VoyageHandler.HasReliableHeading();

            // The bearing circle depends only on heading reliability, while the north indicator
            // also needs the user setting; e.g. reliable heading with NorthIndicatorOn false keeps
            // north hidden.
            _CommonSymbolsController.BearingCircleVisible(hasReliableHeading);
            // NorthIndicatorOn's setter shows north without the heading test, and the next view
            // update re-applies the heading condition here.
            _CommonSymbolsController.NorthVisible(hasReliableHeading && _Settings.NorthIndicatorOn);
        }

        void _Canvas_CanvasPositionModeChangedEvent(object sender, EventArgs e)
        {
            // Canvas events may still be raised after disposal; the flag stops them from reaching
            // the controller.
            if (_Disposed)
                return;

            // The RadarController re-reads the canvas mode to update its buttons; a null
            // controller skips this.
            if (_Controller != null)
                _Controller.SetPositionMode();
        }

        void _Canvas_CanvasReliableHeadingChangedEvent(object sender, EventArgs e)
        {
            if (_Disposed)
                return;

            if (_Controller != null)
                _Controller.OnReliableHeadingChanged();
        }

        void _Canvas_CanvasMotionChangedEvent(object sender, EventArgs e)
        {
            if (_Disposed)
                return;

            if (_Controller != null)
                _Controller.SetMotion();
        }

        void _Canvas_OrientationChangedEvent(object sender, EventArgs e)
        {
            if (_Disposed)
                return;

            if (_Controller != null)
                _Controller.SetOrientation();
        }
        #endregion

        #region IRadarClientManager implementation…

        /// <summary>
        /// Copies the canvas's settings into the given object; ResetToTheLocalDefaultSettings uses
        /// the reverse direction, from defaults into the canvas.
        /// </summary>
        public void CopyTo(IRadarSettings settings)
        {
            _Settings.CopyTo(settings);
        }

        /// <summary>
        /// Plain pass-through properties store the value on the canvas only; any visual effect
        /// comes from the canvas itself.
        /// </summary>
        public MotionEnum MotionMode
        {
            get { return this._Settings.MotionMode; }
            set { this._Settings.MotionMode = value; }
        }

        public int RangeLocal
        {
            get { return this._Settings.RangeLocal; }
            set { this._Settings.RangeLocal = value; }
        }

        public OrientationEnum Orientation
        {
            get { return this._Settings.Orientation; }
            set { this._Settings.Orientation = value; }
        }

        public PositionEnum PositionMode
        {
            get { return this._Settings.PositionMode; }
            set { this._Settings.PositionMode = value; }
        }

        public VectorRefEnum VectorRef
        {
            get { return this._Settings.VectorRef; }
            set { this._Settings.VectorRef = value; }
        }

        public RadarPaletteEnum SpokePalette
        {
            get { return this._Settings.SpokePalette; }
            set { this._Settings.SpokePalette = value; }
        }

        /// <summary>
        /// The route and waypoint setters store the flag first and then show or hide the matching
        /// drawing on the waypoint and route controller.
        /// </summary>
        public bool ActiveWaypointOn
        {
            get { return this._Settings.ActiveWaypointOn; }
            set 
            { 
                this._Settings.ActiveWaypointOn = value;
                this._WRDController.DisplayWaypoint(value);
            }
        }

        public bool ActiveRouteOn
        {
            get { return this._Settings.ActiveRouteOn; }
            set 
            {
                this._Settings.ActiveRouteOn = value;
                this._WRDController.DisplayRoute(value);
            }
        }

        public bool ActiveRouteDetailsOn
        {
            get { return this._Settings.ActiveRouteDetailsOn; }
            set 
            { 
                this._Settings.ActiveRouteDetailsOn = value;
                this._WRDController.DisplayDetails(value);
            }
        }

        public bool RingsOn
        {
            get { return this._Settings.RingsOn; }
            set
            {
                this._Settings.RingsOn = value;
                // The value passed is read back from the settings store rather than taken from
                // value, so the symbols follow whatever the canvas actually stored.
                this._CommonSymbolsController.RingsOnChanged(this._Settings.RingsOn);
            }
        }

        /// <summary>
        /// Clears the details flag on every target symbol in the Target layer; a missing layer
        /// leaves this as a no-op.
        /// </summary>
        public void HideTargetdetails()
        {
            Layer layer = this._Canvas.GetLayer(RadarLayerEnum.Target.ToString());
            if (layer != null)
            {
                // Locking the layer keeps the shape list stable while it is walked, provided other
                // code that changes the layer takes the same lock.
                lock (layer)
                {
                    IList list = layer.FindAll();
                    foreach (IShape shape in list)
                    {
                        // Only TargetSymbol shapes have a details flag; other shapes in the layer
                        // are skipped.
                        if (shape is TargetSymbol)
                        {
                            ((TargetSymbol)shape).ShowDetails = false;
                        }
                        
                    }
                }
            }
        }

        /// <summary>
        /// The target display flags live on the ISharedTargetUISettings side of the canvas, hence
        /// the cast on each access.
        /// </summary>
        public bool ShowMarpaTargetData
        {
            get { return ((ISharedTargetUISettings)this._Settings).ShowMarpaTargetData; }
            set
            {
                ((ISharedTargetUISettings)this._Settings).ShowMarpaTargetData = value;
            }
        }

        public bool ShowCPA
        {
            get { return ((ISharedTargetUISettings)this._Settings).ShowCPA; }
            set
            {
                ((ISharedTargetUISettings)this._Settings).ShowCPA = value;
            }
        }

        public bool ShowTargetHistory
        {
            get { return ((ISharedTargetUISettings)this._Settings).ShowTargetHistory; }
            set
            {
                ((ISharedTargetUISettings)this._Settings).ShowTargetHistory = value;
				// Besides storing the flag, the History layer is switched on or off and the canvas
				// redrawn; ToString("G") yields the enum member name, the same text as ToString().
				this.LayerEnable(RadarLayerEnum.History.ToString("G"), value);
            }
        }

        public bool ShowSafeRing
        {
            get { return this._Settings.ShowSafeRing; }
            set
            {
                // Storing the flag and showing or hiding the safe ring are kept together so the
                // setting and the symbol agree.
                this._Settings.ShowSafeRing = value;
                this._CommonSymbolsController.SafeZoneVisible(value);
            }
        }

        public TargetTypeEnum TargetType
        {
            get { return this._Settings.TargetType; }
            set { this._Settings.TargetType = value; }
        }

        public bool HeadingOn
        {
            get { return this._Settings.HeadingOn; }
            set
            {
                this._Settings.HeadingOn = value;
                // Heading line visibility follows the flag directly, with no heading reliability
                // test.
                this._CommonSymbolsController.HeadingVisible(value);

            }
        }

        public bool NorthIndicatorOn
        {
            get { return this._Settings.NorthIndicatorOn; }
            set 
            {
                this._Settings.NorthIndicatorOn = value;
                this._CommonSymbolsController.NorthVisible(value);
            }
        }

        public EBLReferenceEnum EBLRef
        {
            get { return _Settings.EBLRef; }
            set { _Settings.EBLRef = value; }
        }

        /// <summary>
        /// The EBL/VRM on setters select their pair before calling Visible, so the visibility
        /// change is made with pair 1 (index 0) or pair 2 (index 1) current; this happens when
        /// switching off as well as on.
        /// </summary>
        public bool EBLVRM1On
        {
            get { return _Settings.EBLVRM1On; }
            set
            {
                _Settings.EBLVRM1On = value;
                this._EBLVRMController.SetCurrent(0);
                _EBLVRMController.Visible(value);
            }
        }

        public bool EBLVRM2On
        {
            get { return _Settings.EBLVRM2On; }
            set
            {
                _Settings.EBLVRM2On = value;
                this._EBLVRMController.SetCurrent(1);
                _EBLVRMController.Visible(value);
            }
        }

        /// <summary>
        /// The details setters only store the flag and select the pair; they make no visibility
        /// call of their own.
        /// </summary>
        public bool EBLVRM1DetailsOn
        {
            get { return _Settings.EBLVRM1DetailsOn; }
            set
            {
                _Settings.EBLVRM1DetailsOn = value;
                this._EBLVRMController.SetCurrent(0);
            }
        }

        public bool EBLVRM2DetailsOn
        {
            get { return _Settings.EBLVRM2DetailsOn; }
            set
            {
                _Settings.EBLVRM2DetailsOn = value;
                this._EBLVRMController.SetCurrent(1);
            }
        }

        public bool EnableTargetTrail
        {
            get { return _Settings.EnableTargetTrail; }
            set { _Settings.EnableTargetTrail = value; }
        }

        public int TargetTrailValue
        {
            get { return _Settings.TargetTrailValue; }
            set { _Settings.TargetTrailValue = value; }
        }

        public bool TargetExpansion
        {
            get { return _Settings.TargetExpansion; }
            set { _Settings.TargetExpansion = value; }
        }

        public double EBL1AngleInDeg
        {
            get { return _Settings.EBL1AngleInDeg; }
            set { _Settings.EBL1AngleInDeg = value; }
        }

        public double EBL2AngleInDeg
        {
            get { return _Settings.EBL2AngleInDeg; }
            set { _Settings.EBL2AngleInDeg = value; }
        }

        public double VRM1DistanceInM
        {
            get { return _Settings.VRM1DistanceInM; }
            set { _Settings.VRM1DistanceInM = value; }
        }

        public double VRM2DistanceInM
        {
            get { return _Settings.VRM2DistanceInM; }
            set { _Settings.VRM2DistanceInM = value; }
        }

        /// <summary>
        /// Only switching the offset off acts on the controller: pair 1 is selected and its EBL
        /// center is reset to the own ship; switching it on just stores the flag.
        /// </summary>
        public bool EBLVRM1OffsetEnabled
        {
            get { return _Settings.EBLVRM1OffsetEnabled; }
            set 
            { 
                _Settings.EBLVRM1OffsetEnabled = value;
                if (!value)
                {
                    this._EBLVRMController.SetCurrent(0);
                    this._EBLVRMController.ResetEBLCenter();
                }
            }
        }

        /// <summary>
        /// Same as pair 1 with index 1; ResetEBL reaches this setter when the current pair is not
        /// 0.
        /// </summary>
        public bool EBLVRM2OffsetEnabled
        {
            get { return _Settings.EBLVRM2OffsetEnabled; }
            set 
            { 
                _Settings.EBLVRM2OffsetEnabled = value;
                if (!value)
                {
                    this._EBLVRMController.SetCurrent(1);
                    this._EBLVRMController.ResetEBLCenter();
                }
            }
        }

        public double EBLVRM1OffsetAngleInDeg
        {
            get { return _Settings.EBLVRM1OffsetAngleInDeg; }
            set { _Settings.EBLVRM1OffsetAngleInDeg = value; }
        }

        public double EBLVRM1OffsetDistanceInM
        {
            get { return _Settings.EBLVRM1OffsetDistanceInM; }
            set { _Settings.EBLVRM1OffsetDistanceInM = value; }
        }

        public double EBLVRM2OffsetAngleInDeg
        {
            get { return _Settings.EBLVRM2OffsetAngleInDeg; }
            set { _Settings.EBLVRM2OffsetAngleInDeg = value; }
        }

        public double EBLVRM2OffsetDistanceInM
        {
            get { return _Settings.EBLVRM2OffsetDistanceInM; }
            set { _Settings.EBLVRM2OffsetDistanceInM = value; }
        }

        public double PPIOffsetAngleInDeg
        {
            get { return _Settings.PPIOffsetAngleInDeg; }
            set { _Settings.PPIOffsetAngleInDeg = value; }
        }

        public double PPIOffsetDistanceInM
        {
            get { return _Settings.PPIOffsetDistanceInM; }
            set { _Settings.PPIOffsetDistanceInM = value; }
        }

        public bool ShowMarpaTargets
        {
            get { return ((ISharedTargetUISettings)this._Settings).ShowMarpaTargets; }
            set
            {
                ((ISharedTargetUISettings)this._Settings).ShowMarpaTargets = value;   
            }
        }
        #endregion
        #region Handlers
        #region HandleEvents

        /// <summary>
        /// Any change of vector duration only refreshes the vector length button; the duration
        /// value itself is not used here.
        /// </summary>
        [EventHandler(typeof(LocalDurationEventArgs))]
        void OnVectorDurationChanged(int durationInSec)
        {
            if (_Disposed)
                return;

            if (_Controller != null)
                _Controller.UpdateVectorLengthButton();
        }

        /// <summary>
        /// Forwards the target tracking enabled state to the controller when one is present.
        /// </summary>
        [EventHandler(typeof(RadarTTEnabledEventArgs))]
        void OnRadarTTEnabledChanged(bool enabled)
        {
            if (_Disposed)
                return;

            if (this._Controller != null)
                this._Controller.RadarTTEnabledChanged(enabled);
        }

        /// <summary>
        /// Restores defaults by copying a fresh RadarDefaultSettings into the canvas, then lets the
        /// controller rebuild its button states from the new values.
        /// </summary>
        [EventHandler(typeof(RadarSetLocalDefaultSettingsEventArgs))]
        void ResetToTheLocalDefaultSettings()
        {
            if (_Disposed)
                return;

            IRadarSettings settingsChanger = new RadarDefaultSettings();
            settingsChanger.CopyTo(_Canvas);

            // Unlike the canvas-event handlers, this call has no null check on the controller.
            this._Controller.SetUpInitialButtonsValue();

        }

        /// <summary>
        /// The new threshold is not used directly; the current trail value is written back to the
        /// canvas so that its setter runs again with that value.
        /// </summary>
        [EventHandler(typeof(LocalTargetTrailHiThreshEventArgs))]
        void TargetTrailHiThreshChanged(byte val)
        {
            if (_Disposed)
                return;

            int trailValue = this.TargetTrailValue;
            this.TargetTrailValue = trailValue;
        }

        /// <summary>
        /// Only the exact, case-sensitive names "DistanceLarge" and "Bearing" trigger a refresh;
        /// any other measurement type is ignored.
        /// </summary>
        [EventHandler(typeof(LocalUnitFormatChangedEventArgs))]
        void OnDistanceLargeUnitsChanged(string MeasurementType)
        {
            if (_Disposed)
                return;

            if (MeasurementType == "DistanceLarge")
            {
                this._Controller.OnDistanceLargeUnitsChanged(MeasurementType);
            }
            else if (MeasurementType == "Bearing")
            {
                this._Controller.OnBearingUnitsChanged(MeasurementType);
            }
        }

        /// <summary>
        /// From here on most handlers lock this instance, so they run one at a time with each other
        /// on this object; RouteUpdate and UserObjectUpdate, and the handlers above, do not lock.
        /// </summary>
        [EventHandler(typeof(LocalMultipleInstancesResponseEventArgs))]
        void TrySwitchRadar(Type type, bool responce, bool timeout, string request)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                this._Controller.TrySwitchRadar(type, responce, timeout, request);
            }
        }

        [EventHandler(typeof(LocalGZAlarmEventArgs))]
        void GZAlarmsReceived(int id, int type)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                this._Controller.GZAlarmsReceived(id, type);
            }
        }

        [EventHandler(typeof(LocalGZSensetivityEventArgs))]
        void GZSensetivityChanged(byte _value)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                this._Controller.GZSensetivityChanged(_value);
            }
        }

        [EventHandler(typeof(LocalBearingOffsetChangedEventArgs))]
        void LocalBearingOffsetChanged(UInt16 _value)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                this._Controller.LocalBearingOffsetChanged(_value);
            }
        }

        [EventHandler(typeof(LocalFTCEventArgs))]
        void FTCValueChanged(byte _value)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                this._Controller.FTCValueChanged(_value);
            }
        }

        [EventHandler(typeof(LocalSTCSeaEventArgs))]
        void STCSeaValueChanged(byte _value)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                this._Controller.STCSeaValueChanged(_value);
            }
        }

        [EventHandler(typeof(LocalControlSTCSeaEventArgs))]
        void STCSeaModeChanged(int mode)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                this._Controller.STCSeaModeChanged(mode);
            }
        }

        [EventHandler(typeof(LocalRangeOffsetChangedEventArgs))]
        void RangeOffsetChanged(int _value)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                this._Controller.RangeOffsetChanged(_value);
            }
        }

        [EventHandler(typeof(LocalGainEventArgs))]
        void GainValueChanged(byte _value)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                this._Controller.GainValueChanged(_value);
            }
        }

        [EventHandler(typeof(LocalGainRangeRiderModeChangedEventArgs))]
        void GainRangeRiderModeChanged(bool toSet)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                this._Controller.GainRangeRiderModeChanged(toSet);
            }
        }

        [EventHandler(typeof(LocalSeaRangeRiderModeChangedEventArgs))]
        void SeaRangeRiderModeChanged(bool toSet)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                this._Controller.SeaRangeRiderModeChanged(toSet);
            }
        }

        [EventHandler(typeof(LocalControlGainEventArgs))]
        void GainModeChanged(int mode)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                this._Controller.GainModeChanged(mode);
            }
        }

        /// <summary>
        /// Public and also a mediator handler, so key moves of the floating EBL center arrive
        /// either by event or by a direct call and go the same way.
        /// </summary>
        [EventHandler(typeof(LocalEBLFloatCenterMovedEventArgs))]
        public void CenterMoveByKey(MoveEnum direction)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                this._Controller.CenterMoveByKey(direction);
            }
        }

        /// <summary>
        /// Percent values for the center circle and look-ahead handlers go to the canvas, not to
        /// the controller.
        /// </summary>
        [EventHandler(typeof(NavigationCenterCircleToUpdateChangedEventArgs))]
        void CenterCircleToUpdateChanged(int pct)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                _Canvas.CenterCircleToUpdateChanged(pct);
            } 
        }

        [EventHandler(typeof(LocalEBLFloatCenterEventArgs), true)]
        void CenterMoveByClick(GlobePoint pos)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                this._Controller.CenterMoveByClick(pos);
            }
        }

        [EventHandler(typeof(LocalTargetExpansionEventArgs))]
        void TargetExpansionChanged(int _value)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                this._Controller.TargetExpansionChanged(_value);
            }
        }

        [EventHandler(typeof(LocalInterferenceRejectEventArgs))]
        void IRChanged(int _value)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                this._Controller.IRChanged(_value);
            }
        }

        /// <summary>
        /// Raw target bytes are passed unchanged to the controller, which decodes them.
        /// </summary>
        [EventHandler(typeof(UpdateTargetEventArgs))]
        void UpdateTarget(byte[] data)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                this._Controller.UpdateTarget(data);
            }
        }

        [EventHandler(typeof(DeleteTargetEventArgs))]
        void RemoveTarget(int id)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                this._Controller.RemoveTargetsEvent(id);
            }
        }

        /// <summary>
        /// A new danger zone distance updates both the drawn safe zone and the controller, in that
        /// order.
        /// </summary>
        [EventHandler(typeof(LocalDangerZoneDistanceEventArgs))]
        void SafeZoneDistanceChanged(int radius)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                this._CommonSymbolsController.SafeZoneChanged(radius);
                this._Controller.SafeZoneDistanceChanged(radius);
            }
        }

        [EventHandler(typeof(LocalDangerZoneTimeEventArgs))]
        void SafeZoneTimeChanged(int time)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                this._Controller.SafeZoneTimeChanged(time);
            }
        }

        [EventHandler(typeof(NavigationLookAheadDistanceChangedEventArgs), true)]
        void OnLookAheadDistance(int pct)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                _Canvas.OnLookAheadDistance(pct);
            }
        }

        [EventHandler(typeof(LocalInstrumentedRangeEventArgs))]
        void InstrumentedRangeLookchanged(bool inside)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                _Canvas.InstrumentedRangeLookChanged(inside);
            }
        }

        [EventHandler(typeof(PPIZoomFactorEventArgs))]
        void ZoomFactorChanged(double zoom)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                _Canvas.ZoomFactorChanged(zoom);
            }
        }

        /// <summary>
        /// With no spoke data arriving, the canvas is refreshed so the display does not keep
        /// showing stale spokes.
        /// </summary>
        [EventHandler(typeof(LocalNoSpokesDataEventArgs))]
        void NoSpokesDataOccured()
        {
            if (_Disposed)
                return;

            lock (this)
            {
                _Canvas.Update();
            }
        }

        /// <summary>
        /// Status fans out to the canvas and to every controller except the debug symbols one.
        /// </summary>
        [EventHandler(typeof(LocalStatusEventArgs))]
        void StatusChanged(RadarStatusEnum status)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                // The canvas is active only in Tracking; every other status makes it inactive.
                _Canvas.Active = status == RadarStatusEnum.Tracking;

                _SController.StatusChanged(status);
                _Controller.StatusChanged(status);
                _CommonSymbolsController.StatusChanged(status);
                _EBLVRMController.StatusChanged(status);
                _GZController.StatusChanged(status);
                _TController.StatusChanged(status);
                _VController.StatusChanged(status);
                _WRDController.StatusChanged(status);

            }
        }

        /// <summary>
        /// The canvas gets the new range before ChangeFractionForGZ runs.
        /// </summary>
        [EventHandler(typeof(LocalRangeEventArgs))]
        void OnRangeChanged(double range)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                _Canvas.OnRangeChanged(range);
                this._Controller.ChangeFractionForGZ();
            }
            
        }

        /// <summary>
        /// Simulation mode goes to the controller and the common symbols, then the canvas is
        /// invalidated to repaint with the change.
        /// </summary>
        [EventHandler(typeof(LocalSimulateModeChangedEventArgs))]
        void SimulateModeChanged(bool simulate)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                this._Controller.SimulateModeChanged(simulate);
                this._CommonSymbolsController.SimulateModeChanged(simulate);
                this._Canvas.Invalidate();
            }

        }

        [EventHandler(typeof(LocalWarmRemainInSecChangedEventArgs))]
        void WarmTimeRemainingChanged(int timeInSec)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                this._CommonSymbolsController.WarmTimeRemainingChanged(timeInSec);
                this._Canvas.Invalidate();
            }
        }

        /// <summary>
        /// Marks which guard zone is current on the guard zone controller.
        /// </summary>
        [EventHandler(typeof(LocalGZCurrentEventArgs))]
        void CurrentChanged(byte id)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                _GZController.Current = id;
            }
        }

        /// <summary>
        /// The full guard zone setup goes first to the controller and then to the guard zone
        /// drawing, with identical arguments.
        /// </summary>
        [EventHandler(typeof(LocalGZSetupEventArgs))]
        void GZSetupChanged(byte id, byte on, int northRel, int rangeStart, int rangeEnd, Int16 azimuth, Int16 width)
        {
            if (_Disposed)
                return;

            lock (this)
            {
                this._Controller.LocalGZSetupChanged(id,on, northRel,rangeStart, rangeEnd, azimuth, width);
                _GZController.GZSetupChanged(id, on, northRel, rangeStart, rangeEnd, azimuth, width);
            }
        }

        /// <summary>
        /// Route and user object updates go to the waypoint and route controller without taking the
        /// lock.
        /// </summary>
        [EventHandler(typeof(LocalRouteEventArgs))]
        void RouteUpdate(Guid id, LocalRouteEventTypeEnum type, string settingsID)
        {
            if (_Disposed)
                return;

            this._WRDController.RouteUpdate(id, type, settingsID);
        }

        [EventHandler(typeof(LocalUserObjectEventArgs))]
        void UserObjectUpdate(Guid id, LocalUserObjectEventTypeEnum type, string settingsID)
        {
            if (_Disposed)
                return;

            this._WRDController.UserObjectUpdate(id, type, settingsID);
        }
        #endregion
        #region HandleRequests

        /// <summary>
        /// Moves the current guard zone to the clicked point; a zero point means no position and is
        /// ignored.
        /// </summary>
        public void DoPlaceGuardZone(GlobePoint pos)
        {
            if (pos.IsZero)
                return;

            this._GZController.Move(pos);
        }

        /// <summary>
        /// Switches the numbered guard zone on through the shared radar handler before moving it: 0
        /// sets GZ1On and any other number sets GZ2On.
        /// </summary>
        public void DoPlaceGuardZone(GlobePoint pos, byte number)
        {
            if (pos.IsZero)
                return;

            if (number == 0)
                SharedModuleManager.RadarHandler.GZ1On = 1;
            else
                SharedModuleManager.RadarHandler.GZ2On = 1;

            this._GZController.Move(pos, number);
        }

        /// <summary>
        /// Target acquisition at a point is delegated to the shared target handler; a zero point is
        /// ignored.
        /// </summary>
        public void DoAcquireTarget(GlobePoint pos)
        {
            if (pos.IsZero)
                return;

            SharedModuleManager.RadarTargetHandler.AcquireTarget(pos);
        }

        /// <summary>
        /// Cancels by target id with no range check; validation is left to the target handler.
        /// </summary>
        public void DoCancelTarget(int id)
        {
            SharedModuleManager.RadarTargetHandler.DeleteTarget(id);
        }

        /// <summary>
        /// Creates a movable user object at the point with a generated name, shown by name and
        /// symbol, then selects it by its new id.
        /// </summary>
        public void DoPlaceWaypoint(GlobePoint pos)
        {
            if (pos.IsZero)
                return;

            Guid id = SharedModuleManager.UserObjectHandler.Create(pos,
                                                                   SharedModuleManager.RouteHandler.GenerateName("_PrefixWaypoint"),
                                                                   null,
                                                                   SpecialUserObject.None,
                                                                   (GlobeArea)null,
                                                                   ZoneFlags.None,
                                                                   UserObjectFlags.ShowName |
                                                                   UserObjectFlags.ShowSymbol |
                                                                   UserObjectFlags.IsMovable,
                                                                   false);

            SharedModuleManager.SelectionHandler.Select(Guid.Empty, Guid.Empty, id, true);
        }

        /// <summary>
        /// Selects the pair, switches it and its details on if needed, then moves its EBL/VRM to
        /// the point; a zero point does nothing.
        /// </summary>
        public void DoPlaceVRMEBL(GlobePoint pos, byte number)
        {
            if (pos.IsZero)
                return;

            _EBLVRMController.SetCurrent(number);
            if (number == 0)
            {
                // Setters run only when the flag is off, so placing again does not repeat the
                // SetCurrent and Visible calls they make; e.g. pair 2 already on with details off
                // runs only EBLVRM2DetailsOn.
                if (!EBLVRM1On)
                {
                    EBLVRM1On = true;
                }

                if (!EBLVRM1DetailsOn)
                {
                    EBLVRM1DetailsOn = true;
                }
            }
            else
            {
                if (!EBLVRM2On)
                {
                    EBLVRM2On = true;
                }

                if (!EBLVRM2DetailsOn)
                {
                    EBLVRM2DetailsOn = true;
                }
            }

            // Move gets the requested number, while the setters above select index 0 or 1; the
            // pair moved is the one given by number.
            _EBLVRMController.Move(pos, number);
        }

        #endregion
        #endregion
        #region Overrides

        /// <summary>
        /// Canvas event handlers are removed only on an explicit dispose with a canvas present; the
        /// base class then completes disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && _Canvas != null)
            {
                _Canvas.CanvasReliableHeadingChangedEvent -= _Canvas_CanvasReliableHeadingChangedEvent;
                _Canvas.CanvasOrientationChangedEvent -= _Canvas_OrientationChangedEvent;
                _Canvas.CanvasMotionChangedEvent -= _Canvas_CanvasMotionChangedEvent;
                _Canvas.CanvasPositionModeChangedEvent -= _Canvas_CanvasPositionModeChangedEvent;
                _Canvas.UpdateViewEvent -= _Canvas_UpdateViewEvent;
            }

            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Without a target controller, details count as not shown.
        /// </summary>
        public bool IsDetailsShowed(int id)
        {
            return (_TController != null) && _TController.IsDetailsShowed(id);
        }

        /// <summary>
        /// The target detail and CPA methods below forward by target id and do nothing when there
        /// is no target controller.
        /// </summary>
        public void HideDetailsForTarget(int id)
        {
            if (_TController != null) _TController.HideDetailsForTarget(id);
        }

        public void HideCPAForTarget(int id)
        {
            if (_TController != null) _TController.HideCPAForTarget(id);
        }

        public void ShowDetailsForTarget(int id)
        {
            if (_TController != null) _TController.ShowDetailsForTarget(id);
        }

        public void ShowCPAForCurrentTarget(int id)
        {
            if (_TController != null) _TController.ShowCPAForCurrentTarget(id);
        }
	}
}
