/*
 * Shows the radar cursor position and radar settings in a status bar of panels. Two things drive
 * cursor updates: a WinForms timer and canvas mouse moves. Each one leads to CursorChanged or
 * CursorCleared, which turn the cursor into either latitude/longitude text or range and bearing
 * from the vessel. Every panel write goes through SingletonApplicationContext.Invoke to a matching
 * _OnGui method. Canvas view updates and radar status changes refresh the range, rings, motion,
 * orientation and status panels by the same route. _PreferedCursorEnum holds the chosen coordinate
 * system, and _CursorEnum is the one in use, which falls back to range/bearing whenever the vessel
 * position is not reliable.
 */
using System;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.EventMediatorInterface;
using System.Reflection;
using Torrimex.Toolkit.DisposableBase;
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Obdatra.RadarServer;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.Common.UI;

using Torrimex.Toolkit.LanguageTranslation;
using System.Windows.Forms;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.UnitConversionConstants;

namespace Torrimex.Obdatra.Applications.Radar
{
    public class StatusController : RadarLayerController
    {
        /// <summary>
        /// Computed once for the type, and placed at the start of every cursor text built below.
        /// </summary>
        private static readonly string _CursorLabel = LT.Get("Cursor");
        /// <summary>
        /// These delegate types match the _OnGui methods, so those methods can be passed to
        /// SingletonApplicationContext.Invoke together with their arguments.
        /// </summary>
        private delegate void DelChangeStatusPanel(int panelIndex, string _value);
        private delegate void DelCursorChangedLatLon(GlobePoint pos);
        private delegate void DelCursorChangedRangeBearing(Distance d, Angle b);
        private delegate void DelCursorCleared();
        private delegate void DelegateInitStatusBar();

        /// <summary>
        /// Panels in the info status bar
        /// </summary>
        [Obfuscation(Feature = "renaming")]
        private enum InfoPanelEnum
        {
            /// <summary>
            /// The values are used directly as indexes into _Info.Panels, so their order must match
            /// the panel order of the bar passed to the constructor.
            /// </summary>
            Range = 0,
            Rings = 1,
            Orientation = 2,
            Motion = 3,
            Status = 4,
            Cursor = 5,
        }

        /// <summary>
        /// Taken only by the timer tick, so that the disposed check and the update run as one step.
        /// </summary>
        private object _SyncRoot = new object();

        /// <summary>
        /// The chosen system, set from configuration and by the public toggle and setter.
        /// </summary>
        CursorSystemEnum _PreferedCursorEnum;
        /// <summary>
        /// The system actually used. CursorUpdate resets it on every tick from the preferred value
        /// and from vessel position reliability.
        /// </summary>
        CursorSystemEnum _CursorEnum;
        [Disposable]
        private Timer _UpdateInfoTimer;
        [Disposable]
        private InfoStatusBar _Info;
        /// <summary>
        /// Written in CursorChanged and reset to zero in InitStatusBar_OnGui, but not read anywhere
        /// else in this class.
        /// </summary>
        Angle _CursorBearing;
        Distance _CursorDistance;

        public StatusController(RadarCanvas canvas, InfoStatusBar info) : base(canvas, RadarLayerEnum.CursorCapture.ToString(), false)
        {
            // A missing or unparsable setting leaves latLon false, so range/bearing becomes the
            // default preference.
            bool.TryParse(System.Configuration.ConfigurationManager.AppSettings["RadarCursorCoordinateSystemLatLon"], out bool latLon);

            _PreferedCursorEnum = latLon ? CursorSystemEnum.LatLon : CursorSystemEnum.VesselRangeBearing;
            _CursorEnum = _PreferedCursorEnum;

            _Info = info;

            // Runs before the timer and the event handlers are attached, so the panels already
            // have text before the first update.
            InitStatusBar();

            _UpdateInfoTimer = new Timer();
            _UpdateInfoTimer.Interval = AppSettingsHelper.BrowseTimerInterval;
            _UpdateInfoTimer.Tick += new EventHandler(_UpdateInfoTimer_Tick);
            _UpdateInfoTimer.Start();

            // Mouse moves refresh the cursor text at once, instead of waiting up to one timer
            // interval.
            _Canvas.MouseMove += new MouseEventHandler(canvas_MouseMove);
            _Canvas.UpdateViewEvent += new RadarUpdateViewDelegate(UpdateInfo);
        }

        /// <summary>
        /// Does nothing while the canvas is hidden. In range/bearing mode it also caches the result
        /// in _CursorBearing and _CursorDistance before handing the text update to the GUI.
        /// </summary>
        void CursorChanged()
        {
            if (!_Canvas.Visible)
                return;

            GlobePoint cursorPos = _Canvas.CursorPosition();

            if (_CursorEnum == CursorSystemEnum.LatLon)
            {
                CursorLatLonChanged(cursorPos);
            }
            else
            {
                // Loxodrome means rhumb line: Course gives the constant heading from the vessel to
                // the cursor, and Length gives the distance along that line.
                IGlobeCalc globe = GlobeCalc.Instance(Curve.LoxodromeIterativeSolution);
                // Takes the vessel position from the voyage handler, whereas GetRB uses
                // _Canvas.VesselPosition, so the two paths can start from different points.
                GlobePoint vesselPos = SharedModuleManager.VoyageHandler.Position;

                _CursorBearing = globe.Course(vesselPos, cursorPos);
                _CursorDistance = globe.Length(vesselPos, cursorPos);

                CursorDistanceBearingChanged(_CursorDistance, _CursorBearing);
            }
        }

        void canvas_MouseMove(object sender, MouseEventArgs ev)
        {
            CursorChanged();
        }

        /// <summary>
        /// The timer is stopped while CursorUpdate runs and then restarted, so the next interval
        /// counts from the end of the update.
        /// </summary>
        private void _UpdateInfoTimer_Tick(object sender, EventArgs e)
        {
            lock (_SyncRoot)
            {
                if (_Disposed)
                    return;

                _UpdateInfoTimer.Stop();
                CursorUpdate();
                _UpdateInfoTimer.Start();
            }
        }

        /// <summary>
        /// First picks the system in use, then refreshes or clears the cursor text. For example,
        /// with LatLon preferred but no reliable vessel position, _CursorEnum becomes
        /// VesselRangeBearing for this tick and goes back to LatLon once the position is reliable
        /// again.
        /// </summary>
        private void CursorUpdate()
        {
            bool isCursorShowing = CursorManager.Instance.IsCursorShowing;

            bool hasReliableVesselPosition = SharedModuleManager.VoyageHandler.HasReliablePosition();

            if (hasReliableVesselPosition)
                _CursorEnum = _PreferedCursorEnum;
            else
                _CursorEnum = CursorSystemEnum.VesselRangeBearing;

            if (!isCursorShowing)
            {
                CursorCleared();
            }
            else
            {
                CursorChanged();
            }
        }

        //initialize the status bar with the initial values
        void InitStatusBar()
        {
            // Moves the panel setup onto the GUI context, because the panels are WinForms
            // controls.
            SingletonApplicationContext.Invoke(new DelegateInitStatusBar(InitStatusBar_OnGui));
        }

        /// <summary>
        /// Returns early, leaving the panels as they were, if the canvas is not a RadarCanvas or
        /// does not implement IRadarSettings. The rings text comes from the interval for the
        /// current range, or reads as rings-off, following settings.RingsOn.
        /// </summary>
        void InitStatusBar_OnGui()
        {
            RadarHandler rMod = SharedModuleManager.RadarHandler;
            double range = rMod.Range;
            RadarStatusEnum status = rMod.Status;

            RadarCanvas canvas = _Canvas as RadarCanvas;

            if (canvas == null)
                return;

            IRadarSettings settings = canvas as IRadarSettings;

            if (settings == null)
                return;

            VectorRefEnum sourceRef = settings.VectorRef;
            OrientationEnum orientation = settings.Orientation;
            MotionEnum motion = settings.MotionMode;
            double vectorTime = (double)SharedModuleManager.RadarTargetHandler.VectorLength / 60;

            _CursorBearing = Angle.Zero;
            _CursorDistance = Distance.Zero;

            _Info.Panels[(int)InfoPanelEnum.Cursor].Text = string.Empty;
            _Info.Panels[(int)InfoPanelEnum.Rings].Text = settings.RingsOn ? string.Format("{0} ", RangeInfo.GetStrInterval(range)) : string.Format("{0} {1}", LT.Get("Rings"), LT.Get("Off"));
            // Underscores in the translated orientation name are replaced with hyphens before
            // display.
            _Info.Panels[(int)InfoPanelEnum.Orientation].Text = string.Format("{0} ", LT.Get(orientation.ToString("G")).Replace("_", "-"));
            _Info.Panels[(int)InfoPanelEnum.Motion].Text = string.Format("{0}M", LT.Get(motion.ToString("G")));
            _Info.Panels[(int)InfoPanelEnum.Status].Text = string.Format(" {0}", LT.Get(status.ToString("G")));
            _Info.Panels[(int)InfoPanelEnum.Range].Text = string.Format("{0} {1}", LT.Get("Range"), RangeInfo.GetStrRange(range));

        }

        /// <summary>
        /// All non-cursor panel updates go through this method, so each write happens on the GUI
        /// context whatever thread raised the event.
        /// </summary>
        void ChangeStatusPanel(int panelIndex, string value)
        {
            SingletonApplicationContext.Invoke(
                new DelChangeStatusPanel(ChangeStatusPanel_OnGui), true, panelIndex, value);
        }

        private void ChangeStatusPanel_OnGui(int panelIndex, string _value)
        {
            if (_Info == null)
                return;

            // panelIndex always comes from an InfoPanelEnum cast in this class.
            _Info.Panels[panelIndex].Text = _value;    
        }

        void CursorDistanceBearingChanged(Distance d, Angle b)
        {
            SingletonApplicationContext.Invoke(
                new DelCursorChangedRangeBearing(CursorDistanceBearingChanged_OnGui), true, d, b);
        }

        void CursorLatLonChanged(GlobePoint pos)
        {
            SingletonApplicationContext.Invoke(
                new DelCursorChangedLatLon(CursorLatLonChanged_OnGui), true, pos);
        }

        void CursorCleared()
        {
            SingletonApplicationContext.Invoke(
                new DelCursorCleared(CursorCleared_OnGui), true);
        }

        /// <summary>
        /// Even when the cursor is hidden, this shows the position of the first
        /// RadarPositionMarkerSymbol on this controller's layer, in the current system, if that
        /// position is non-zero. With no layer, no marker or a zero marker position, the panel is
        /// emptied.
        /// </summary>
        void CursorCleared_OnGui()
        {
            if (_Info == null)
                return;

            Layer l = _Canvas.GetLayer(_Name);

            if (l != null)
            {
                RadarPositionMarkerSymbol marker = l.FindFirst(new SearchBySymbolType(typeof(RadarPositionMarkerSymbol))) as RadarPositionMarkerSymbol;

                if (marker != null && !marker.Position.IsZero)
                {
                    GlobePoint markerPosition = marker.Position;

                    if (_CursorEnum == CursorSystemEnum.LatLon)
                    {
                        _Info.Panels[(int)InfoPanelEnum.Cursor].Text = GetLatLonInfo(markerPosition);
                    }
                    else
                    {
                        Distance d;
                        Angle b;

                        GetRB(markerPosition, out d, out b);

                        _Info.Panels[(int)InfoPanelEnum.Cursor].Text = GetRangeBearingInfo(d, b);
                    }
                    return;
                }
            }

            _Info.Panels[(int)InfoPanelEnum.Cursor].Text = string.Empty;
        }

        /// <summary>
        /// Computes the rhumb-line bearing and distance from the canvas vessel position to the
        /// given point.
        /// </summary>
        private void GetRB(GlobePoint cursorPos, out Distance range, out Angle bearing)
        {
            IGlobeCalc globe = GlobeCalc.Instance(Curve.LoxodromeIterativeSolution);
            GlobePoint vesselPos = _Canvas.VesselPosition;

            bearing = globe.Course(vesselPos, cursorPos);
            range = globe.Length(vesselPos, cursorPos);
        }

        void CursorDistanceBearingChanged_OnGui(Distance d, Angle b)
        {
            if (_Info == null)
                return;


            _Info.Panels[(int)InfoPanelEnum.Cursor].Text = GetRangeBearingInfo(d, b);
        }

        /// <summary>
        /// The text may still come out as range/bearing, because GetLatLonInfo falls back to it.
        /// </summary>
        void CursorLatLonChanged_OnGui(GlobePoint pos)
        {
            if (_Info == null)
                return;

            _Info.Panels[(int)InfoPanelEnum.Cursor].Text = GetLatLonInfo(pos);
        }

        /// <summary>
        /// Latitude/longitude is shown only when the point is non-zero and the vessel has both a
        /// reliable position and a reliable heading. Otherwise the same point is shown as range and
        /// bearing from the vessel.
        /// </summary>
        private string GetLatLonInfo(GlobePoint pos)
        {
            if (!pos.IsZero && SharedModuleManager.VoyageHandler.HasReliablePosition() && SharedModuleManager.VoyageHandler.HasReliableHeading())
            {
                return string.Format(NauticalFormatProvider.Instance, " {0}: {1:ns.Latitude} {2:ns.Longitude}", _CursorLabel, pos.LatDeg, pos.LonDeg);
            }
            else
            {
                Distance dist;
                Angle bearing;
                GetRB(pos, out dist, out bearing);
                return GetRangeBearingInfo(dist, bearing);
            }
        }

        /// <summary>
        /// Without a reliable heading, the bearing is given relative to the canvas azimuth with a
        /// port or starboard abbreviation. For example, bearing 30° with azimuth 50° gives -20,
        /// shown as 020° with the port abbreviation. A value that formats as 000 gets no side. With
        /// a reliable heading, the plain bearing is formatted instead.
        /// </summary>
        private string GetRangeBearingInfo(Distance dist, Angle bearing)
        {
            if (!SharedModuleManager.VoyageHandler.HasReliableHeading())
            {
                // To180 is called so that the sign test below can pick the side, and Math.Abs then
                // shows only the magnitude.
                Angle angle = bearing - _Canvas.Azimuth;
                angle.To180();
                string side = angle.InDeg.ToString("000") == "000" ? string.Empty : LT.Get((angle.InDeg < 0) ? "_abbrPort" : "_abbrStbd");
                return string.Format(NauticalFormatProvider.Instance, " {0}: {1:ns.DistanceLarge.+u[0.00]} {2}{3}{4}", _CursorLabel, dist.InMeters, Math.Abs(angle.InDeg).ToString("000"), Conversion.DegreesSymbol, side);
            }
            return string.Format(NauticalFormatProvider.Instance, " {0}: {1:ns.DistanceLarge.+u[0.00]} {2:ns.Bearing.Var+u[000]}", _CursorLabel, dist.InMeters, bearing.InDeg);
        }

        /// <summary>
        /// Handles the canvas UpdateViewEvent by rewriting the range, rings, motion and orientation
        /// panels from the canvas's current values.
        /// </summary>
        void UpdateInfo(object sender, EventArgs e)
        {
            double range = _Canvas.Range;
            RangeChanged(range, _Canvas.RingsOn);

            string info = string.Format("{0}M", LT.Get(_Canvas.MotionMode.ToString("G")));
            ChangeStatusPanel((int)InfoPanelEnum.Motion, info);

            // Unlike InitStatusBar_OnGui, this orientation text has no trailing space.
            info = string.Format("{0}", LT.Get(_Canvas.Orientation.ToString("G")).Replace("_", "-"));
            ChangeStatusPanel((int)InfoPanelEnum.Orientation, info);
        }

        private void RangeChanged(double range, bool ringsOn)
        {
            string text = string.Format("{0} {1}", LT.Get("Range"), RangeInfo.GetStrRange(range));
            ChangeStatusPanel((int)InfoPanelEnum.Range, text);

            if (ringsOn)
            {
                text = string.Format("{0}", RangeInfo.GetStrInterval(range));
                ChangeStatusPanel((int)InfoPanelEnum.Rings, text);
            }
            else
            {
                ChangeStatusPanel((int)InfoPanelEnum.Rings, string.Format("{0} {1}", LT.Get("Rings"), LT.Get("Off")));
            }
        }

        /// <summary>
        /// Any status other than Transmit clears the CursorCapture layer before the new status text
        /// is shown.
        /// </summary>
        protected override void BeforeStatusChanged(RadarStatusEnum status)
        {
            Layer l;

            if (status != RadarStatusEnum.Transmit)
            {
                l = _Canvas.GetLayer(RadarLayerEnum.CursorCapture.ToString());

                if (l != null)
                    l.Clear();
            }

            string info = string.Format(" {0}", LT.Get(status.ToString("G")));
            ChangeStatusPanel((int)InfoPanelEnum.Status, info);
        }

        /// <summary>
        /// When clear is true the CursorCapture layer is emptied first. The radar handler's current
        /// status is then passed to StatusChanged.
        /// </summary>
        protected override void RefreshLayers(bool clear)
        {
            if (clear)
            {
                Layer l = _Canvas.GetLayer(RadarLayerEnum.CursorCapture.ToString());

                if (l != null)
                    l.Clear();
            }

            RadarHandler rMod = SharedModuleManager.RadarHandler;
            RadarStatusEnum status = rMod.Status;

            StatusChanged(status);
        }

        /// <summary>
        /// Detaches the mouse handler, stops and detaches the timer, and detaches the view update
        /// handler before base disposal. Removing a newly created delegate works because delegate
        /// equality compares target and method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_Canvas != null)
            {
                _Canvas.MouseMove -= new MouseEventHandler(canvas_MouseMove);
            }

            if (_UpdateInfoTimer != null)
            {
                _UpdateInfoTimer.Stop();
                _UpdateInfoTimer.Tick -= new EventHandler(_UpdateInfoTimer_Tick);
            }

            _Canvas.UpdateViewEvent -= new RadarUpdateViewDelegate(UpdateInfo);
            base.Dispose(disposing);
        }

        /// <summary>
        /// The system in use, which can differ from PreferedCursorView while the vessel position is
        /// unreliable.
        /// </summary>
        public CursorSystemEnum CursorView { get { return _CursorEnum; } }

        /// <summary>
        /// Toggles the preference and applies it right away through CursorUpdate, which still falls
        /// back to range/bearing without a reliable position.
        /// </summary>
        public void PreferedCursorViewChanged()
        {
            _PreferedCursorEnum = (_PreferedCursorEnum == CursorSystemEnum.LatLon ? CursorSystemEnum.VesselRangeBearing : CursorSystemEnum.LatLon);
            CursorUpdate();
        }

        public CursorSystemEnum PreferedCursorView
        {
            get
            {
                return _PreferedCursorEnum;
            }
            // Only stores the value. The cursor text changes on the next timer tick, not
            // immediately as in PreferedCursorViewChanged.
            set
            {
                if (_PreferedCursorEnum == value)
                    return;
                _PreferedCursorEnum = value;
            }
        }

        /// <summary>
        /// Reuses the canvas layer named _Name if one exists, or else creates it, and adds it to
        /// the canvas in either case. A failure is stored in _LastError and published instead of
        /// being thrown.
        /// </summary>
        public override void CreateLayers()
        {
            try
            {
                Layer layer = _Canvas.GetLayer(_Name);

                if (layer == null)
                {
                    layer = new Layer(_Name);
                }
                _Canvas.Add(layer);
            }
            catch (Exception ex)
            {
                _LastError = ex.Message;
                ExceptionManager.Publish(ex);
            }
        }

    }
}
