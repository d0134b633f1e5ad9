/*
 * Draws a radar display: a PPI controller renders radar spokes into a bitmap, chart layers are
 * painted over that bitmap, and the result is copied to the screen. Vessel position, heading and
 * range come from the shared radar and voyage handlers. A periodic UpdateCanvas call refreshes
 * them, picks the display azimuth from the orientation setting and moves the view center according
 * to motion mode (sea or true) and position mode. Display settings live in one RadarSettings
 * object that most properties read and write straight through. Range, resize and offset changes
 * rescale meters per pixel and the PPI offset together, and each center change either pans or
 * clears the PPI buffers.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System;
using System.Collections;

using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.Diag;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.PPI;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.SetupProperties;
using Torrimex.Toolkit.ExceptionManagement;
using ButtonState = Torrimex.Obdatra.Common.UI.ButtonState;

namespace Torrimex.Obdatra.Applications.Radar
{

    /// <summary>
    /// Radar canvas updates its view with current ship's position, heading and radar settings.
    /// </summary>
    public class RadarCanvas : Canvas, IDisposable, IVesselInfo, IRangeInfo, IPPIAttachDetach, IRadarSettings, ISharedTargetUISettings
    {
        #region Private fields

        /// <summary>
        /// Holds the persisted display settings that most public properties pass through to; it is
        /// loaded from config in InitFields.
        /// </summary>
        RadarSettings   _Settings;
        /// <summary>
        /// Last position mode other than Offset, which RestorePositionMode returns to; if config
        /// loads Offset, Center is used instead.
        /// </summary>
        PositionEnum    _PrePositionMode;
        PPIController   _PPI;
 		/// <summary>
 		/// Last reliable-heading state seen, kept so CheckIfHeadingIsAvailable raises its event
 		/// only when the state changes.
 		/// </summary>
 		bool			_ReliableHeading;
        /// <summary>
        /// Geo-to-pixel context holding center, azimuth, size and meters per pixel; it is null
        /// before InitGlobeContext and after Dispose, which is why many members test it first.
        /// </summary>
        RadarGlobeContext _GdiContext;
		GlobePoint		_VesselPosition;
        Angle           _VesselHeading;
        Vector          _VesselVector;
        /// <summary>
        /// Numerator of Resolution (ZoomFactor / MetersPerPixel), so 2.0 doubles the pixels drawn
        /// per meter.
        /// </summary>
        double          _ZoomFactor = 1.0;
		/// <summary>
		/// Range in meters, replaced from the radar handler in InitFields; meters per pixel are
		/// twice this value divided by the pixel extent of the look.
		/// </summary>
		double			_Range = 12.0 * 12000.0;
        /// <summary>
        /// 1.0 when the range is measured inside the window, otherwise the short-side/long-side
        /// ratio; it scales the center circle radius.
        /// </summary>
        double          _RangeFactor = 1.0;
        /// <summary>
        /// Pixels left off the bitmap height when no PPI exists to supply a snapshot.
        /// </summary>
        int             _StatusBarHeight = 30;
        bool            _Active;
        /// <summary>
        /// Fraction of half the canvas size used as look-ahead radius; it comes from a percentage,
        /// so 50 gives 0.5.
        /// </summary>
        double          _LookAheadFactor = 0.5;
        /// <summary>
        /// Fraction of the scaled range used as center circle radius in IsBorderReached, also set
        /// from a percentage.
        /// </summary>
        double          _CenterFactor = 0.2;
        /// <summary>
        /// Set by AttachPPI, cleared by DetachPPI and reported by IsPPIActive.
        /// </summary>
        bool            _PPIIsAttached;
        /// <summary>
        /// True while a trail clear is under way: the first full sweep after ClearTrails disables
        /// trails and resets this flag, and the next sweep unsubscribes and restores trails.
        /// </summary>
        bool            _PPIFullSweepEventSubscribed;
        public int      CurrentTargetID;

        #endregion

        /// <summary>
        /// Rescales the stored offset and VRM distances to the live range, only in sea motion with
        /// offset position and only when the saved range differs. Example: RangeLocal 6000 and
        /// range 12000 give ratio 2, so a 1500 m offset becomes 3000 m; RangeLocal is then set to
        /// 12000 so the scaling is not applied twice.
        /// </summary>
        void InitOffsetSettings()
        {
            // reverse calculate and convert back to origin
            if ((_Settings.MotionMode == MotionEnum.Sea) && (_Settings.PositionMode == PositionEnum.Offset))
            {
                int range = Convert.ToInt32(_Range);

                if (_Settings.RangeLocal != range)
                {
                    // The cast to double keeps the ratio fractional; with integers 6000 / 12000
                    // would give 0.
                    double rangeRatio = (double)range / _Settings.RangeLocal;

                    _Settings.PPIOffsetDistanceInM *= rangeRatio;
                    _Settings.VRM1DistanceInM *= rangeRatio;
                    _Settings.VRM2DistanceInM *= rangeRatio;

                    _Settings.RangeLocal = range;
                }
            }
        }
        
        /// <summary>
        /// Reads the starting state from the shared radar and voyage handlers and from config. It
        /// must run before InitGlobeContext and InitPPI, which read _Range, _ZoomFactor and
        /// _Settings.
        /// </summary>
        void InitFields()
        {
            RadarHandler rh = SharedModuleManager.RadarHandler;
            VoyageHandler vh = SharedModuleManager.VoyageHandler;

            _ReliableHeading = vh.HasReliableHeading();
            _Range = rh.Range;
            _ZoomFactor = rh.PPIZoomFactor;

            _Settings = new RadarSettings();
            _Settings.LoadSettingsFromConfig();
            // Offset is never kept as the fallback mode, so RestorePositionMode always returns to
            // a non-offset layout.
            _PrePositionMode = (_Settings.PositionMode != PositionEnum.Offset) ? _Settings.PositionMode : PositionEnum.Center;
            _VesselHeading = vh.Heading;
            _VesselPosition = vh.Position;
            _VesselVector = vh.Ground;
            _Active = rh.Active;

            // Runs after _Range is taken from the handler, so saved offsets are rescaled against
            // the live range.
            InitOffsetSettings();

            // A nonzero global percentage wins over the app setting; both are percentages, so 50
            // becomes 0.5. A missing app setting key converts to 0.
            _LookAheadFactor = (GlobalProperties.Instance.NavigationLookAheadDistance !=0) ?
                               GlobalProperties.Instance.NavigationLookAheadDistance/100.0 :
								Convert.ToDouble(System.Configuration.ConfigurationManager.AppSettings["RadarLookAheadFactor"])/100.0;

			// Same rule as the look-ahead factor: the global percentage first, the app setting as
			// fallback, each divided by 100.
			_CenterFactor = (GlobalProperties.Instance.NavigationCenterCircleToUpdate!= 0) ?
							GlobalProperties.Instance.NavigationCenterCircleToUpdate/100.0 :
                            Convert.ToDouble(System.Configuration.ConfigurationManager.AppSettings["RadarCenterFactor"]) / 100.0;
        }

        /// <summary>
        /// Creates the drawing context under lock and sets its size before SetMeterPerPixel,
        /// because meters per pixel depend on the canvas dimensions.
        /// </summary>
        void InitGlobeContext()
        {
			lock(this)
			{
				_GdiContext = new RadarGlobeContext(this.CreateGraphics(), this);
				_GdiContext.Size = this.Size;
				// Fixed starting center; the constructor replaces it with ResetCenter once InitPPI
				// and InitAzimuth have run.
				_GdiContext.Center = new GlobePoint(new Angle(37, 2.009, false), new Angle(174, 40.876, true));
				// Gives the context meters per pixel, which Resolution needs; InitPPI calls
				// ResizePPI, which reads Resolution, so this step must come first.
				SetMeterPerPixel();
			}
        }

        /// <summary>
        /// Builds the PPI controller and configures it from calibration app settings and the loaded
        /// display settings.
        /// </summary>
        void InitPPI()
        {           
            RadarHandler rh = SharedModuleManager.RadarHandler;           
            
			_PPI = new PPIController(this, false);
            // One-pixel placeholder snapshot; OnPaint draws the layers onto whatever Snapshot
            // holds.
            _PPI.Snapshot = new Bitmap(1, 1);
			_PPI.Zoom = AppSettingsHelper.RadarZoomCalib;
            _PPI.ZeroAzimuth4096 = AppSettingsHelper.RadarAzimuthCalib;
            _PPI.CanvasAzimuth = this.Azimuth;
            _PPI.PeakBufferController.TargetStretchSize = 4;
            _PPI.PeakBufferController.TargetStretchThreshold = 15;
            _PPI.PeakBufferController.MinTargetStretchRange = 20;
            // Needs _GdiContext to be set, because it passes Resolution to the PPI.
            this.ResizePPI();

			// Sixteen consecutive palette entries from a base index chosen by the spoke palette;
			// the default case uses the same base as Enhanced. The SpokePalette setter repeats
			// this mapping.
			int[] colors = new int[16];

			switch(_Settings.SpokePalette)
			{
			   case RadarPaletteEnum.Red:
			            for (int n = 0; n < colors.Length; n++) 
				        {
					        colors[n] = Palette.GetColor(250 + n).ToArgb();
				        }
						break;
				case RadarPaletteEnum.Amber:
						for (int n = 0; n < colors.Length; n++) 
				        {
							colors[n] = Palette.GetColor(350 + n).ToArgb();
				        }
						break;
				case RadarPaletteEnum.Green:
						for (int n = 0; n < colors.Length; n++) 
				        {
							colors[n] = Palette.GetColor(450 + n).ToArgb();
				        }
						break;
				case RadarPaletteEnum.White:
						for (int n = 0; n < colors.Length; n++) 
				        {
							colors[n] = Palette.GetColor(550 + n).ToArgb();
				        }
						break;
				case RadarPaletteEnum.Standard:
						for (int n = 0; n < colors.Length; n++) 
				        {
							colors[n] = Palette.GetColor(600 + n).ToArgb();
				        }
						break;
				case RadarPaletteEnum.Enhanced:
						for (int n = 0; n < colors.Length; n++) 
				        {
							colors[n] = Palette.GetColor(700 + n).ToArgb();
				        }
						break;
				default:
						for (int n = 0; n < colors.Length; n++) 
						{
							colors[n] = Palette.GetColor(700 + n).ToArgb();
						}
						break;
			}

			_PPI.SetPalette(colors, true);
            _PPI.TrailsEnabled = _Settings.EnableTargetTrail;
            _PPI.RedrawPolicy = (RedrawPolicy)AppSettingsHelper.RadarRedrawPolicy;
		    _PPI.Alpha = 15;
			_PPI.OverscanFactor = SharedModuleManager.RadarSpokeHandler.OverscanFactor;
            // Goes through the property setter, which stores the value and also computes trail
            // parameters and pushes them to the PPI, so _PPI must already exist here.
            this.TargetTrailValue = _Settings.TargetTrailValue;
        }

		/// <summary>
		/// The control paints itself only in OnPaint, into a back buffer; UpdateStyles applies the
		/// styles to the existing window.
		/// </summary>
		private void SetCanvasStyles()
		{
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);

			UpdateStyles();
        }

		/// <summary>
		/// Recomputes meters per pixel from whether the radar handler measures the range inside the
		/// active window.
		/// </summary>
		private void SetMeterPerPixel()
		{
			RadarHandler rh = SharedModuleManager.RadarHandler;
            InstrumentedRangeLookChanged(rh.IsRangeInsideActiveWindow);
		}

        /// <summary>
        /// Refreshes vessel position, heading and ground vector, then downgrades settings that need
        /// data the vessel lacks. Without a reliable heading the heading is zeroed, orientation is
        /// forced to Heading and true motion drops to sea. With a heading but no reliable position,
        /// only true motion drops to sea. Each event fires only when a value actually changes.
        /// </summary>
        private void CheckIfHeadingIsAvailable()
        {
            VoyageHandler vh = SharedModuleManager.VoyageHandler;

            _VesselPosition = vh.Position;
            _VesselHeading = vh.Heading;
            _VesselVector = vh.Ground;

			bool reliableHeading = vh.HasReliableHeading();
			if (reliableHeading != _ReliableHeading)
			{
				_ReliableHeading = reliableHeading;
				OnReliableHeadingChanged(this, EventArgs.Empty);
			}

            if (!vh.HasReliableHeading())
            {
                // With the heading zeroed, SetAzimuth then yields azimuth 0 unless course-up with
                // an active route supplies a leg course.
                _VesselHeading = Angle.Zero;

                if (_Settings.Orientation != OrientationEnum.Heading)
                {
                    _Settings.Orientation = OrientationEnum.Heading;
                    OnOrientationChanged(this, new EventArgs());
                }

                if (_Settings.MotionMode == MotionEnum.True)
                {
                    _Settings.MotionMode = MotionEnum.Sea;
                    OnMotionChanged(this, new EventArgs());
                }
            }
            else
            if (!vh.HasReliablePosition() && (_Settings.MotionMode == MotionEnum.True))
            {
                _Settings.MotionMode = MotionEnum.Sea;
                OnMotionChanged(this, new EventArgs());
            }
        }
        
        /// <summary>
        /// Sets the starting azimuth without touching the PPI offset angle. NorthUp gives 0,
        /// Heading the vessel heading, CourseUp the active leg course or the heading when no route
        /// is active, and any other orientation gives 0.
        /// </summary>
        void InitAzimuth()
        {
            Angle azimuth;
            VoyageHandler vh = SharedModuleManager.VoyageHandler;
            bool reliableHeading = vh.HasReliableHeading();

            if (reliableHeading)
            {
                switch (_Settings.Orientation)
                {

                    case OrientationEnum.NorthUp:
                        azimuth = Angle.Zero;
                        break;

                    case OrientationEnum.Heading:
                        azimuth = _VesselHeading;
                        break;

                    case OrientationEnum.CourseUp:
                        if (vh.HasActiveRoute)
                            azimuth = vh.LegCourse();
                        else 
                            azimuth = _VesselHeading;
                        break;

                    default:
                        azimuth = Angle.Zero;
                        break;

                }
            }
            else
            {
                // No heading available
                if (_Settings.Orientation == OrientationEnum.CourseUp && vh.HasActiveRoute)
                {
                    azimuth = vh.LegCourse();
                }
                else
                {
                    // Without a reliable heading, only course-up with a route uses the leg course;
                    // here _VesselHeading is still the raw value read in InitFields.
                    azimuth = _VesselHeading;
                }
            }

            Azimuth = azimuth;
        }

        /// <summary>
        /// Makes the same azimuth choice as InitAzimuth on every update. It runs after
        /// CheckIfHeadingIsAvailable, so with no reliable heading _VesselHeading is already zero.
        /// </summary>
        void SetAzimuth()
        {
            Angle azimuth;
            VoyageHandler vh = SharedModuleManager.VoyageHandler;
            bool reliableHeading = vh.HasReliableHeading();
 
            if (reliableHeading)
            {
                switch (_Settings.Orientation)
                {

                    case OrientationEnum.NorthUp:
                        azimuth = Angle.Zero;
                        break;

                    case OrientationEnum.Heading:
                        azimuth = _VesselHeading;
                        break;

                    case OrientationEnum.CourseUp:
                        if (vh.HasActiveRoute)
                            azimuth = vh.LegCourse();
                        else 
                            azimuth = _VesselHeading;
                        break;

                    default:
                        azimuth = Angle.Zero;
                        break;

                }
            }
            else
            {
                // No haeding available
                if (_Settings.Orientation == OrientationEnum.CourseUp && vh.HasActiveRoute)
                {
                    azimuth = vh.LegCourse();
                }
                else
                {
                    azimuth = _VesselHeading;
                }
            }

            // Compares against the context's current azimuth. Example: azimuth 10 moving to 40
            // gives delta 30, so the offset angle grows by 30 and the offset turns with the
            // picture; with delta 0 nothing changes.
            double deltaAzimuth = azimuth.InDeg - _GdiContext.Azimuth.InDeg;

            if (deltaAzimuth != 0)
            {
                PPIOffsetAngleInDeg += deltaAzimuth;
                Azimuth = azimuth;
            }
        }

        /// <summary>
        /// Keeps the PPI offset at the same pixel length when the canvas size changes. The offset
        /// in meters is divided by the new/old resolution ratio, then capped at the look-ahead
        /// radius. The center is then recalculated, and the PPI buffers are resized and cleared.
        /// </summary>
        void OnSizeChanged(Size newSize)
        {
			// Resize can arrive before InitGlobeContext or after Dispose, and then there is
			// nothing to rescale.
			if (_GdiContext != null)
			{
				GlobePoint c = _GdiContext.Center;
				double oldResolution = Resolution;

                _GdiContext.Size = this.Size;

                SetMeterPerPixel();

				double factor = Resolution / oldResolution;
				double dist = PPIOffsetDistanceInM / factor;
                
                double radius = this.GetLookAheadRadius();
                PPIOffsetDistanceInM = (dist > radius) ? radius : dist;

                Center = RecalculateCenter();
                ResizeAndClearPPI();
            }
        }

        /// <summary>
        /// Unlike ResizePPI it also drops the buffered image; it is used where the old pixels no
        /// longer match the new geometry.
        /// </summary>
        void ResizeAndClearPPI()
        {
            if (_PPI != null)
            {
                _PPI.SetSize(this.Size, Resolution);
                _PPI.Resize();
                _PPI.ClearBuffers();
            }
        }

        /// <summary>
        /// Keeps the existing buffers; used at startup and on zoom changes.
        /// </summary>
        void ResizePPI()
        {
            if (_PPI != null)
            {
                _PPI.SetSize(this.Size, Resolution);
                _PPI.Resize();
            }
        }

		/// <summary>
		/// Applies a new range in meters. It rescales meters per pixel, keeps the offset at the
		/// same pixel length, stores the range as RangeLocal and recalculates the center. It then
		/// either clears the PPI or rescales the existing image. Example: 6000 to 12000 halves
		/// Resolution, so factor is 0.5 and a 1000 m offset becomes 2000 m.
		/// </summary>
		public void OnRangeChanged(double range)
		{
			GlobePoint c = _GdiContext.Center;
			double oldResolution = Resolution;
			
			_Range = range;
            SetMeterPerPixel();

			double factor = Resolution / oldResolution;
			double dist = PPIOffsetDistanceInM / factor;
			
			PPIOffsetDistanceInM = dist;

            // Stored so that InitOffsetSettings can rescale the saved offsets on the next load.
            _Settings.RangeLocal = Convert.ToInt32(range);

            Center = RecalculateCenter();

            if (_PPI != null)
            {
                // With trails on, the PPI is cleared instead of being scaled.
                if (_Settings.EnableTargetTrail)
                {
                    ResizeAndClearPPI();
                }
                else
                {
                    // The scale anchor is the vessel device point plus the vessel-to-center vector
                    // divided by factor. Example: center (380,168), vessel (380,228) and factor
                    // 0.5 give diffY -60, scaled to -120, so the anchor is (380,108).
                    Point center = GetCanvasCenter();
                    Point vessel = GetContext().ToDev(_VesselPosition);

                    double diffX = (double)center.X - (double)vessel.X;
                    double diffY = (double)center.Y - (double)vessel.Y;

                    Point scalePoint = new Point(vessel.X + Convert.ToInt32(diffX/factor), vessel.Y + Convert.ToInt32(diffY/factor));
                    _PPI.Scale(_PPI.WindowSize, Resolution, factor, scalePoint.X, scalePoint.Y);
                }
            }
		}

        /// <summary>
        /// Decides, in true motion, whether the center must jump ahead. It returns true when
        /// ownship is off the canvas, or in OwnShip mode when the ship has left the center circle.
        /// In other modes it returns true when the ship is inside the center circle or beyond the
        /// look-ahead radius. Between those two radii it is true only once the ship has passed the
        /// center in the screen direction its bow faces. Exceptions are published and give false.
        /// </summary>
        bool IsBorderReached()
        {
            bool borderReached = false;

            try
            {
                IGlobeCalc gc = GlobeCalc.Instance(Curve.Rhumb);

                double radiusLookAhead = this.GetLookAheadRadius();
                double radiusCenter = this.GetCenterRadius();

                // Rhumb-line distance from ownship to the current center, in meters.
                Distance distanceOwnShip2Center = gc.Length(_VesselPosition, Center);
                double distance = Math.Abs(distanceOwnShip2Center.InMeters);

                Point ownShip = _GdiContext.ToDev(_VesselPosition);
                Point centerPoint = _GdiContext.ToDev(Center);

                // make sure ownship is in view first
                if (!ClientRectangle.Contains(ownShip))
                    return true;

                // The center circle radius comes from GetCenterRadius, for example 2400 m for
                // range 12000, range factor 1 and center factor 0.2.
                borderReached = (distance < radiusCenter);

                if (_Settings.PositionMode == PositionEnum.OwnShip)
                {
                    if (!borderReached)
                    {
                        return true;
                    }
                }
                else
                {
                    // check the distance
                    if (borderReached) 
                    {
                        return true;
                    }

                    borderReached = (distance <= radiusLookAhead);

                    if (!borderReached) 
                    {
                        return true;
                    }

					Angle heading = _VesselHeading;
                    Angle azimuth = Azimuth;

                    heading.To360();
                    azimuth.To360();

                    // Bow direction on screen is heading minus azimuth, wrapped into 0..360.
                    // Example: heading 30 and azimuth 350 give -320 + 360 = 40, the up-screen
                    // case, so the border is reached once ownship is above the center (smaller Y).
                    double quadrant = (heading.InDeg - azimuth.InDeg);
                    if (quadrant < 0) quadrant += 360;

                    if ((quadrant >= 0) && (quadrant < 90))
                    {
                        // north
                        if (ownShip.Y < centerPoint.Y) return true;
                        return false;
                    }
                    else
                    if ((quadrant >= 90) && (quadrant < 180))
                    {
                        // east
                        if (ownShip.X > centerPoint.X) return true;
                        return false;
                    }
                    else
                    if ((quadrant >= 180) && (quadrant < 270))
                    {
                        // south
                        if (ownShip.Y > centerPoint.Y) return true;
                        return false;
                    }
                    else
                    if ((quadrant >= 220) && (quadrant < 360))
                    {
                        // west
                        if (ownShip.X < centerPoint.X) return true;
                        return false;
                    }
                }

                // Reached in OwnShip mode while the ship stays inside the center circle.
                return false;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                borderReached = false;
            }

            return borderReached;
        }

        /// <summary>
        /// Returns the look-ahead distance in meters. Half the canvas height and width are scaled
        /// by the look-ahead factor and projected on the bow's screen direction, and the pixel
        /// length is divided by Resolution (pixels per meter). Example: 760x336, factor 0.5,
        /// heading equal to azimuth: dy = 84 px and dx = 0, which at 71.43 m/px is 6000 m. With a
        /// 90 degree difference, dx = 190 px, about 13571 m.
        /// </summary>
        double GetLookAheadRadius()
        {
            IGlobeCalc gc = GlobeCalc.Instance(Curve.Rhumb);
            int height = (this.Height);
            int width = (this.Width);


            double y = height / 2.0;
            double x = width / 2.0;
			               
            Angle deltaAz = _VesselHeading - Azimuth;
            double rad = System.Math.PI * (deltaAz.InDeg) / 180.0;         
			
            double mag_y =  y * _LookAheadFactor;
            double mag_x = x * _LookAheadFactor;

            // The int casts truncate each component before the length is taken.
            int dy = (int)(mag_y * Math.Cos(rad));
            int dx = (int)(mag_x * Math.Sin(rad));

            return Math.Sqrt(dx*dx + dy*dy)/this.Resolution;
        }

        /// <summary>
        /// Center circle radius in meters: range times range factor times center factor, for
        /// example 12000 × 1 × 0.2 = 2400.
        /// </summary>
        double GetCenterRadius()
        {
            return _Range * _RangeFactor * _CenterFactor;
        }

        /// <summary>
        /// Computes a fresh center from vessel data, ignoring the current center; used at startup,
        /// while the radar is inactive and on position mode changes. Sea+Center travels along the
        /// azimuth (screen up) by the look-ahead radius, and Sea+Offset uses the offset distance.
        /// In true motion, OwnShip sits on the vessel, Heading and CourseUp travel along the
        /// azimuth, and NorthUp travels along the heading after To180 and Opposite.
        /// </summary>
        GlobePoint ResetCenter()
        {
            IGlobeCalc gc = GlobeCalc.Instance(Curve.Rhumb);
            GlobePoint position = _VesselPosition;

            double radius = GetLookAheadRadius();

            if (_Settings.MotionMode == MotionEnum.Sea)
            {
                if (_Settings.PositionMode == PositionEnum.Center)
                {
                    position = gc.Travel(_VesselPosition, Azimuth, Distance.Meters(radius));
                }
                else if (_Settings.PositionMode == PositionEnum.Offset)
                {
                    // Here the offset angle is added to the display azimuth; for example azimuth
                    // 90 and offset 30 travel along 120.
                    position = gc.Travel(_VesselPosition, Angle.Deg(Azimuth.InDeg + PPIOffsetAngleInDeg), Distance.Meters(PPIOffsetDistanceInM));
                }
            }
            else // (_Settings.MotionMode == MotionEnum.True)
            {
                if (_Settings.PositionMode == PositionEnum.OwnShip)
                {
                    position = _VesselPosition;
                }
                else
                {
                    switch (_Settings.Orientation)
                    {
                        case OrientationEnum.Heading:
                        case OrientationEnum.CourseUp:
                            position = gc.Travel(_VesselPosition, Azimuth, Distance.Meters(radius));
                            break;
                        case OrientationEnum.NorthUp:
                            Angle bowRadial = _VesselHeading;

                            bowRadial.To180();
                            bowRadial.Opposite();

                            position = gc.Travel(_VesselPosition, bowRadial, Distance.Meters(radius));
                            break;
                        default:
                            position = gc.Travel(_VesselPosition, Azimuth, Distance.Meters(radius));
                            break;
                    }
                }
            }

            return position;
        }
 
        /// <summary>
        /// Center for each update. In sea motion it follows the vessel on every call: OwnShip and
        /// PositionCrosshair sit on it, Center looks ahead, and Offset travels along the offset
        /// angle. In true motion the current center is kept until IsBorderReached, then jumps onto
        /// the vessel or ahead along the heading. It returns GlobePoint.Zero without a context.
        /// </summary>
        GlobePoint RecalculateCenter()
        {
            if (_GdiContext == null)
                return GlobePoint.Zero;

            GlobePoint position = _GdiContext.Center;
            IGlobeCalc gc = GlobeCalc.Instance(Curve.Rhumb);

            // find the distance from vessel to center

            double radiusLookAhead = GetLookAheadRadius();
            
            if (_Settings.MotionMode == MotionEnum.Sea)
            {
                switch (_Settings.PositionMode)
                {
                    case PositionEnum.OwnShip:
                        position = _VesselPosition;
                        break;

                    case PositionEnum.Center:
                        if (_Settings.Orientation == OrientationEnum.Heading)
                            position = gc.Travel(_VesselPosition, Azimuth, Distance.Meters(radiusLookAhead));
                        else
                            position = gc.Travel(_VesselPosition, _VesselHeading, Distance.Meters(radiusLookAhead));
                        break;

                    case PositionEnum.Offset:
                        position = gc.Travel(_VesselPosition, Angle.Deg(PPIOffsetAngleInDeg),Distance.Meters(PPIOffsetDistanceInM));
                        break;

                    case PositionEnum.PositionCrosshair:
                        position = _VesselPosition;
                        break;
                }
            }
            else
            {
                if (IsBorderReached())
                {
                    if (_Settings.PositionMode == PositionEnum.OwnShip)
                    {
                        position = _VesselPosition;
                    }
                    else
                    {
                        position = gc.Travel(_VesselPosition, _VesselHeading, Distance.Meters(radiusLookAhead));
                    }
                }
            }

            // Pans before the caller stores the result, because PPIPan reads the old center from
            // the context; in sea motion the PPI follows the vessel through _PPI.Position in
            // UpdateCanvas instead.
            if (MotionMode == MotionEnum.True)
                PPIPan(_GdiContext.Center, position);

            return position;
        }
        
        /// <summary>
        /// Driven by the subscription from ClearTrails. The first call turns trails off and resets
        /// the flag; the second unsubscribes and restores trails from settings, so trails stay off
        /// for one full sweep. It takes the same lock as ClearTrails.
        /// </summary>
        void _PPI_FullSweepEvent()
        {
            lock (this)
            {
                if (_PPI != null)
                { 
                    if (_PPIFullSweepEventSubscribed)
                    {
                        _PPI.TrailsEnabled = false;
                        _PPIFullSweepEventSubscribed = false;
                    }
                    else
                    {
                        // Unsubscribing before trails are restored stops later sweeps from running
                        // this handler again.
                        _PPI.FullSweepEvent -= new Torrimex.Obdatra.PPI.FullSweepEventHandler(_PPI_FullSweepEvent); // Firstly, unregister
                        _PPI.TrailsEnabled = _Settings.EnableTargetTrail;// Then, set the property
                    }
                }
            }
        }

        /// <summary>
        /// Shifts the PPI image by the device-pixel distance between the two centers. Example: old
        /// center at (380,168) and new at (380,150) give Pan(0,18); no pan is made when the points
        /// coincide.
        /// </summary>
        void PPIPan(GlobePoint oldCenter, GlobePoint newCenter)
        {
            if (_PPI != null)
            { 
                Point oldDXY = _GdiContext.ToDev(oldCenter);
                Point nDXY   = _GdiContext.ToDev(newCenter);

                if (!oldDXY.Equals(nDXY))                 
                    _PPI.Pan(oldDXY.X - nDXY.X, oldDXY.Y - nDXY.Y);
            }
        }

        /// <summary>
        /// Forces sea motion and sets the PPI offset from a globe point. The distance from the
        /// point to the current center is capped at Range × look-ahead factor, for example 6000 m
        /// for 12000 and 0.5. The angle is the course from the point to the center, and the new
        /// center is the vessel moved along them. The PPI is cleared with trails on and panned
        /// otherwise; the method returns true every time.
        /// </summary>
        bool ChangeOffset(GlobePoint pos)
        {
			if (_Settings.MotionMode == MotionEnum.True)
			{
				_Settings.MotionMode = MotionEnum.Sea;
				OnMotionChanged(this, new EventArgs());
			}

            IGlobeCalc gc = GlobeCalc.Instance(Curve.Rhumb);
            Distance d = gc.Length(pos, Center);

			double radius = Range * _LookAheadFactor;

            PPIOffsetDistanceInM = (d.InMeters < radius) ? d.InMeters : radius;
			PPIOffsetAngleInDeg  = gc.Course(pos, Center).InDeg;

            GlobePoint p = gc.Travel(_VesselPosition, Angle.Deg(PPIOffsetAngleInDeg), Distance.Meters(PPIOffsetDistanceInM));
            
			if (_Settings.EnableTargetTrail)
            {
                _PPI.ClearBuffers();
            }
            else
            {
                PPIPan(Center, p);
            }

			Center = p;
            return true;
        }

        /// <summary>
        /// Class Constructor. It creates a new radar canvas, setting all the initial 
        /// parameters to the radar current values.
        /// </summary>
		public RadarCanvas()
            : base()
        {
            // Order matters: settings and fields first, then the context that Resolution needs,
            // then the PPI that reads Resolution and settings, then the azimuth, whose setter
            // writes to the PPI, and last the center.
            this.SetCanvasStyles();
            this.InitFields();
            this.InitGlobeContext();
            this.InitPPI();
            this.InitAzimuth();
            this.Center = this.ResetCenter();

            // Taken from the chart redraw parameter; Dispose sets it back to 0 before tearing
            // down.
            this.UpdateInterval = AppSettingsHelper.ChartRedrawParameter;
        }

        /// <summary>
        /// Turns off CPA and details on each target symbol in the Target layer that match accepts;
        /// shapes that are not TargetSymbol are skipped.
        /// </summary>
        public void DisableDetailsOnTargetsShapes(Predicate<TargetSymbol> match)
        {
            IList list = this.GetLayer(RadarLayerEnum.Target.ToString()).FindAll();

            foreach (IShape shape in list)
            {
                var ts = shape as TargetSymbol;

                if ((ts != null) && match(ts))
                {
                    ts.ShowCPA = false;
                    ts.ShowDetails = false;
                }
            }
        }

		/// <summary>
		/// All updates
		/// </summary>
        protected override void UpdateCanvas()
        {
            // Before InitGlobeContext or after Dispose there is nothing to update.
            if (_GdiContext == null) return;
            
            // An enabled test pattern counts as active whatever the radar status.
            if (SharedModuleManager.RadarTestPatternGenerator.Enabled)
			{
				_Active = true;
			}
			else
			{
	            RadarHandler rh = SharedModuleManager.RadarHandler;
				_Active = (rh.Status == RadarStatusEnum.Active);
			}

			if (_Active)
			{
				// in order to make sure we always have the latest values for
				// vessel position and azimuth before calling 
				// RecalculateCenter
				this.CheckIfHeadingIsAvailable();
				this.SetAzimuth();
				this.Center = this.RecalculateCenter(); // scrolling
				
				// In sea motion the PPI is given the vessel position; in true motion it gets null
				// and the image is moved by PPIPan from RecalculateCenter.
				if (_PPI != null)
				{ 
					if (_Settings.MotionMode == MotionEnum.Sea)
					{
						_PPI.Position = _VesselPosition;
					}
					else
					{
						_PPI.Position = null;
					}

					// Head-up mode applies only to heading orientation in sea motion without a
					// reliable heading, the state in which the azimuth is held at zero.
					if ((_Settings.Orientation == OrientationEnum.Heading) &&
						(_Settings.MotionMode  == MotionEnum.Sea) &&
						 !SharedModuleManager.VoyageHandler.HasReliableHeading())
					{
						_PPI.IsInHeadUpMode = true;
					}
					else
					{
						_PPI.IsInHeadUpMode = false;
					}
				}
			}
			else
			{
				// While inactive, the buffers are dropped and the center is rebuilt from vessel
				// data on each tick.
				if (_PPI != null)
				{ 
					_PPI.ClearBuffers();
				}

				this.Center = this.ResetCenter();
			}

            base.Invalidate();

			// Raised on every tick, whether the radar is active or not.
			this.OnUpdateView(this, new EventArgs());
        }

		/// <summary>
		/// Returning false reports that the dialog key was not processed here, so it is not
		/// consumed by dialog navigation.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyCode)
		{
			return false;
		}

		/// <summary>
		/// Adds an extended window style flag to the base parameters whenever the window handle is
		/// created.
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.ExStyle |= 32;  
				return cp;
			}
		}

        /// <summary>
        /// Creates one pen and one brush for each RadarColorEnum value, at palette locations 0 to
        /// n-1, lets SetPalette color them, then sets widths, dashes and caps for selected entries.
        /// </summary>
        protected override void InitToolSets()
        {
            const int offset = 0;
            int size = Enum.GetValues(typeof(RadarColorEnum)).Length;
            int[] locations = new int[size];

            for(int n=0; n < size; n++) locations[n] = offset + n;

            _PenSet = new PenSet(locations);
            _BrushSet = new BrushSet(locations);

            SetPalette();

            _PenSet[(int)RadarColorEnum.Trail1].Width = 2.0f;
            _PenSet[(int)RadarColorEnum.Trail1].DashStyle = DashStyle.Dash;
            _PenSet[(int)RadarColorEnum.Trail1].DashPattern = new Single[] {4.0f, 2.0f};
            _PenSet[(int)RadarColorEnum.Trail1].StartCap = LineCap.Round;
            _PenSet[(int)RadarColorEnum.Trail1].EndCap = LineCap.DiamondAnchor;
            _PenSet[(int)RadarColorEnum.HeadingIndicator1].Width = 6.0f;
            _PenSet[(int)RadarColorEnum.HeadingIndicator1].StartCap = LineCap.Flat;
            _PenSet[(int)RadarColorEnum.HeadingIndicator1].EndCap = LineCap.ArrowAnchor;
            _PenSet[(int)(RadarColorEnum.VectorIndicator1)].Width = 2.0f;
            _PenSet[(int)(RadarColorEnum.VectorIndicator1)].StartCap = LineCap.NoAnchor;
            _PenSet[(int)(RadarColorEnum.VectorIndicator1)].EndCap = LineCap.DiamondAnchor;
            _PenSet[(int)(RadarColorEnum.MiscellaneousMarker)].Width = 0.2f;
            _PenSet[(int)RadarColorEnum.TargetsLowUncertainty].Width = 0.2f;
            _PenSet[(int)(RadarColorEnum.Target)].Width = 2.0f;
            _PenSet[(int)(RadarColorEnum.EBLVRMEcho1)].DashStyle = DashStyle.Dot;
            _PenSet[(int)(RadarColorEnum.EBLVRMEcho1)].Width = 2.0f;
            _PenSet[(int)(RadarColorEnum.EBLVRMEcho2)].DashStyle = DashStyle.Dot;
            _PenSet[(int)(RadarColorEnum.EBLVRMEcho2)].Width = 2.0f;
            _PenSet[(int)(RadarColorEnum.EBLVRMOffset1)].DashStyle = DashStyle.Dot;
            _PenSet[(int)(RadarColorEnum.EBLVRMOffset1)].Width = 2.0f;
            _PenSet[(int)(RadarColorEnum.PositionCrosshair)].Width = 2.0f;
        }

        /// <summary>
        /// Updates the CPA graphic button in two menus: enableCPA sets its state, and the extra
        /// text shows the translated On or Off from the ShowCPA setting. A missing menu or button
        /// is skipped.
        /// </summary>
        public override void CPACheck(bool enableCPA)
        {
            PaneBaseControl pc = this.PaneBaseForm as PaneBaseControl;
            SoftKeyMenu m = pc.ApplicationMenu;

            if (m != null)
            {
                MultiButton mb = m.GetButton("ShowMARPADataPanel", "btnShowCPAGraphic");

                if (mb != null)
                {
                    mb.State = (enableCPA) ? ButtonState.Normal : ButtonState.Disabled;
                    mb.AdditionalButtonText = (ShowCPA) ? Torrimex.Toolkit.LanguageTranslation.LT.Get("On") : Torrimex.Toolkit.LanguageTranslation.LT.Get("Off");
                }

                mb = m.GetButton("ContextMARPAPanel", "btnShowCPAGraphic");

                if (mb != null)
                {
                    mb.State = (enableCPA) ? ButtonState.Normal : ButtonState.Disabled;
                    mb.AdditionalButtonText = (ShowCPA) ? Torrimex.Toolkit.LanguageTranslation.LT.Get("On") : Torrimex.Toolkit.LanguageTranslation.LT.Get("Off");
                }
            }
        }

        /// <summary>
        /// Every symbol group maps to resource group 1.
        /// </summary>
        public override int ResourceGroupNumber(String symbolGroup)
        {
            return 1;
        }

		/// <summary>
		/// The base handler runs first; then the view is rescaled and invalidated.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			this.OnSizeChanged(this.Size);
			base.Invalidate();
		}

        /// <summary>
        /// Draws the layers in array order and skips null entries.
        /// </summary>
        void DrawLayersX(IGlobeContext g)
        {
            Layer[] layers = GetLayers();

			if (layers!= null && layers.Length>0)
			{
				for (int i = 0; i < layers.Length; i++)
				{
					if (layers[i] != null)
					{
						layers[i].Draw(g);
					}
				}
			}
        }
        
        /// <summary>
        /// Draws the layers onto the PPI snapshot so chart graphics overlay the radar image, then
        /// copies the whole image to the screen. Without a PPI a blank bitmap, shorter by the
        /// status bar height, is used. Drawing errors are published, and the copy in finally still
        /// runs.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
			Image image = (_PPI == null) ? new Bitmap(this.Width, this.Height - _StatusBarHeight) : _PPI.Snapshot;

			using (image)
			using (Graphics g = Graphics.FromImage(image))
            {
                try
                {
                    IGlobeContext gc = GetContext();

                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    gc.Graphics = g;

                    DrawLayers(gc);
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex);
                }
                finally
                {
                    Rectangle r = new Rectangle(0, 0, this.Width, this.Height);
					Graphics graphics = e.Graphics;
                    graphics.DrawImage(image, r, r, GraphicsUnit.Pixel);
                }
            }
        }

        /// <summary>
        /// Converts a percentage to a fraction, so 20 gives 0.2.
        /// </summary>
        public void CenterCircleToUpdateChanged(int pct)
        {
            _CenterFactor = pct/100.0;
        }

        /// <summary>
        /// Converts a percentage to a fraction, so 50 gives 0.5.
        /// </summary>
        public void OnLookAheadDistance(int pct)
        {
            _LookAheadFactor = pct/100.0;
        }

        /// <summary>
        /// Sets meters per pixel so that the range spans from the center to the short side (inside)
        /// or to the long side. Example: 760x336 and range 12000 give 24000/336 ≈ 71.43 m/px and
        /// range factor 1 when inside, otherwise ≈ 31.58 m/px and factor ≈ 0.442. It returns early
        /// when both sides are 150 px or less; a zero range skips the scale update. On an update it
        /// raises ResolutionChangedEvent.
        /// </summary>
        public void InstrumentedRangeLookChanged(bool inside)
        {
            if (this.Height <= 150 && this.Width <= 150) return;

            int smallDimension = Math.Min(this.Height, this.Width);
            int bigDimension = Math.Max(this.Height, this.Width);

            double ratio = Convert.ToDouble(smallDimension) / Convert.ToDouble(bigDimension);
            int pixelsInLook = (inside) ? smallDimension : bigDimension;
            
			_RangeFactor = (inside) ? 1.0 : ratio;

            if (_GdiContext != null &&
                pixelsInLook != 0 &&
                _Range != 0)
            {
                _GdiContext.MetersPerPixel = (_Range * 2) / pixelsInLook;
                OnResolutionChanged(this, new CanvasResolutionChangedEventArgs(Resolution));
            }
        }

        /// <summary>
        /// Resizes the PPI for the new Resolution and keeps its buffers.
        /// </summary>
        public void ZoomFactorChanged(double zoom)
        {
            _ZoomFactor = zoom;
            this.ResizePPI();
        }

		public void SetTrails(byte cycle, byte step, byte loThresh, byte hiThresh)
		{
            if (_PPI != null)
            {
                _PPI.SetTrails(cycle, step, loThresh, hiThresh);            
            }
		}

        public void EnableTrails(bool enable)
		{
            if (_PPI != null)
            {
                _PPI.TrailsEnabled = enable;            
            }
		}

		/// <summary>
		/// Starts a one-sweep trail clear and is ignored while one is running. Removing the handler
		/// before adding it leaves a single subscription.
		/// </summary>
		public void ClearTrails()
		{
            if (_PPI != null)
            { 
                lock (this)
                {
                    if (_PPIFullSweepEventSubscribed) return;
                    _PPIFullSweepEventSubscribed = true;
                    _PPI.FullSweepEvent -= new FullSweepEventHandler(_PPI_FullSweepEvent);
                    _PPI.FullSweepEvent += new FullSweepEventHandler(_PPI_FullSweepEvent);
                }
            }
		}

        /// <summary>
        /// The setter stores the value and processes pending paint; UpdateCanvas overwrites _Active
        /// on each tick from the radar status.
        /// </summary>
        public bool Active
		{
			get {return _Active;}
			set 
			{
				_Active = value; 
				base.Update(); 
			}
		}

        /// <summary>
        /// Recenters for true motion: on the vessel in OwnShip mode, otherwise the look-ahead
        /// radius ahead along the heading.
        /// </summary>
        public void ResetTrueMotionMode()
        {
            IGlobeCalc gc = GlobeCalc.Instance(Curve.Rhumb);
            GlobePoint position = Center;
            double radius = GetLookAheadRadius();

            if (_Settings.PositionMode == PositionEnum.OwnShip)
            {
                position = _VesselPosition;
            }
            else
            {
                position = gc.Travel(_VesselPosition, _VesselHeading, Distance.Meters(radius));
            }

            Center = position;
        }
        
        /// <summary>
        /// Moves the offset one step of a tenth of the range. Down travels along the azimuth, Up
        /// along azimuth + 180, Left +90 and Right +270, and the point goes through ChangeOffset.
        /// Example: range 12000 gives 1200 m; with azimuth 0, Up gives bearing 180, a point 1200 m
        /// south of the vessel.
        /// </summary>
        public void OffsetMoved(MoveEnum direction)
        {
            if (_Settings.MotionMode == MotionEnum.True)
            {
                _Settings.MotionMode = MotionEnum.Sea;
                OnMotionChanged(this, new EventArgs());
            }

            IGlobeCalc gc = GlobeCalc.Instance(Curve.Rhumb);

            double distance = _Range/10.0;
            double bearing = Azimuth.InDeg;

            GlobePoint pos = _VesselPosition;
            switch(direction)
            {
                case MoveEnum.Up:
                    bearing = bearing + 180.0;
                    break;
                case MoveEnum.Right:
                    bearing = bearing + 270.0;
                    break;
                case MoveEnum.Down:
                    bearing = bearing + 0.0;
                    break;
                case MoveEnum.Left:
                    bearing = bearing + 90.0;
                    break;
            }

            pos = gc.Travel(_VesselPosition, Angle.Deg(bearing), Distance.Meters(distance));
			ChangeOffset(pos);

            // Rebuilds the center from the stored offset, the same point ChangeOffset has just
            // set.
            GlobePoint p = gc.Travel(VesselPosition, Angle.Deg(PPIOffsetAngleInDeg), Distance.Meters(PPIOffsetDistanceInM));
            Center = p;

            // Set last: on switching to Offset the setter leaves the center as set, clears the PPI
            // and raises the event.
            PositionMode = PositionEnum.Offset;
        }

        /// <summary>
        /// Goes back to the last non-offset mode, and the setter resets the center.
        /// </summary>
        public void RestorePositionMode()
		{
            PositionMode = _PrePositionMode;
		}

		/// <summary>
		/// Converts a canvas pixel to a globe point through the context and makes it the new
		/// offset.
		/// </summary>
		public void OffsetChanged(Point pos)
		{
            if (_GdiContext == null) return;

			if (_Settings.MotionMode == MotionEnum.True)
			{
				// The MotionMode setter also runs CheckIfHeadingIsAvailable.
				MotionMode = MotionEnum.Sea;
				OnMotionChanged(this, new EventArgs());
			}

			GlobePoint converPos = _GdiContext.ToGlobe(pos);
            if (ChangeOffset(converPos)) Redraw();
			PositionMode = PositionEnum.Offset;
		}

        /// <summary>
        /// Pixels per meter: zoom divided by meters per pixel, for example 1.0 / 71.43 ≈ 0.014.
        /// </summary>
        public override double Resolution
        {
            get { return (_ZoomFactor / _GdiContext.MetersPerPixel); }
        }
           
        public override void Redraw()
        {
            this.Invalidate();
        }
        
        /// <summary>
        /// The setter runs the full OnRangeChanged rescaling.
        /// </summary>
        public double Range
		{
			get{ return _Range; }
			set { OnRangeChanged(value); }
		}

		public override IGlobeContext GetContext()
		{
			return _GdiContext;
		}
		
		/// <summary>
		/// Without a context the getter returns GlobePoint.Zero and the setter does nothing; the
		/// setter locks the context while writing.
		/// </summary>
		public override GlobePoint Center
        {
            get 
			{ 
				if (_GdiContext == null) return GlobePoint.Zero;
				return _GdiContext.Center; 
			}
            set 
			{
				if (_GdiContext == null) return;
				lock(_GdiContext) {_GdiContext.Center = value;}
			}
        }

		/// <summary>
		/// The setter writes only when the degrees differ, and keeps the PPI canvas azimuth equal
		/// to the context azimuth.
		/// </summary>
		public override Angle Azimuth
		{
			get
			{
				if (_GdiContext == null) return Angle.Zero;
				return _GdiContext.Azimuth;
			}
			set
			{
				if (_GdiContext == null) return;
				lock(_GdiContext)
				{
					if (_GdiContext.Azimuth.InDeg != value.InDeg)
					{
						_GdiContext.Azimuth = value;

                        if (_PPI != null)
                        {
                            _PPI.CanvasAzimuth = value;
                        }
					}
				}
			}
		}

		public PPIController PPI
		{
			get { return _PPI; }
		}

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // RadarCanvas
            // 
            this.Name = "RadarCanvas";
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Size = new System.Drawing.Size(760, 336);
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Sets UpdateInterval to 0 first. Then, under lock, it removes every layer, disposes the
        /// pen and brush sets, drops the context, and detaches the PPI from the spoke handler
        /// before disposing it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.UpdateInterval = 0;

				lock(this)
				{
					Layer [] layers = GetLayers();
                    
					if (layers!=null)
					{
						for (int i = 0; i < layers.Length; i++)
						{
							if (layers[i] != null) 
							{
								Remove(layers[i].Name);
							}
						}
					}    

					_BrushSet.Dispose();
					_PenSet.Dispose();
					_GdiContext = null;

                    if (_PPI != null)
                    {
                        this.DetachPPI();
                        _PPI.Dispose();
                    }

                    if (_Settings != null) _Settings = null;
				}
            }
            base.Dispose(disposing);
        }

        #endregion

        public GlobePoint VesselPosition { get { return _VesselPosition; } }
        public Angle VesselHeading { get { return _VesselHeading; } }
        public Vector VesselVector { get { return _VesselVector; } }

        /// <summary>
        /// Registers the PPI with the spoke handler, enables redraw and turns on spoke processing
        /// when it is off.
        /// </summary>
        public void AttachPPI()
        {
            if (_PPI != null)
            {
                RadarSpokeHandler spkHdlr = SharedModuleManager.RadarSpokeHandler;

                spkHdlr.Attach(_PPI);
 
                _PPI.RedrawEnabled = true;

                if (!spkHdlr.ProcessSpokes)
                {
                    spkHdlr.ProcessSpokes = true;
                }

                _PPIIsAttached = true; 
            }
        }

        /// <summary>
        /// Detaches the PPI but leaves the spoke handler's processing flag and the PPI redraw flag
        /// as they are.
        /// </summary>
        public void DetachPPI()
        {
            if (_PPI != null)
            {
                RadarSpokeHandler spkHdlr = SharedModuleManager.RadarSpokeHandler;
                
                spkHdlr.Detach(_PPI);
                _PPIIsAttached = false;
            }
        }

        public bool IsPPIActive()
        {
            return _PPIIsAttached;
        }

		public event CanvasResolutionChangedDelegate ResolutionChangedEvent;

		/// <summary>
		/// This and the raise helpers below call the subscribers only when there are any.
		/// </summary>
		private void OnResolutionChanged(object sender, CanvasResolutionChangedEventArgs resolution)
		{
			if (ResolutionChangedEvent!=null) ResolutionChangedEvent(sender, resolution);
		}

		public event RadarUpdateViewDelegate UpdateViewEvent;

		private void OnUpdateView(object sender, EventArgs e)
		{
			if (UpdateViewEvent!=null) UpdateViewEvent(sender, e);
		}

		public event RadarCanvasOrientationChangedDelegate CanvasOrientationChangedEvent;

		private void OnOrientationChanged(object sender, EventArgs e)
		{
			if (CanvasOrientationChangedEvent!=null) CanvasOrientationChangedEvent(sender, e);
		}

		public event RadarCanvasPositionModeChangedDelegate CanvasPositionModeChangedEvent;

		private void OnPositionModeChanged(object sender, EventArgs e)
		{
			if (CanvasPositionModeChangedEvent!=null) CanvasPositionModeChangedEvent(sender, e);
		}

		public event RadarCanvasMotionChangedDelegate CanvasMotionChangedEvent;

		private void OnMotionChanged(object sender, EventArgs e)
		{
			if (CanvasMotionChangedEvent!=null) CanvasMotionChangedEvent(sender, e);
		}

        public event RadarCanvasReliableHeadingChangedDelegate CanvasReliableHeadingChangedEvent;

        private void OnReliableHeadingChanged(object sender, EventArgs e)
        {
            if (CanvasReliableHeadingChangedEvent!=null) CanvasReliableHeadingChangedEvent(sender, e);
        }

		/// <summary>
		/// The setter maps the palette to sixteen colors exactly as InitPPI does; without a PPI
		/// only the setting changes.
		/// </summary>
		public RadarPaletteEnum SpokePalette
		{
			get { return _Settings.SpokePalette; }
			set 
			{
				lock(this)
				{
					_Settings.SpokePalette = value;
					
                    if (_PPI != null)
                    { 
						int[] colors = new int[16];

						switch(_Settings.SpokePalette)
						{
							case RadarPaletteEnum.Red:
								for (int n = 0; n < colors.Length; n++) 
								{
									colors[n] = Palette.GetColor(250 + n).ToArgb();
								}
								break;
							case RadarPaletteEnum.Amber:
								for (int n = 0; n < colors.Length; n++) 
								{
									colors[n] = Palette.GetColor(350 + n).ToArgb();
								}
								break;
							case RadarPaletteEnum.Green:
								for (int n = 0; n < colors.Length; n++) 
								{
									colors[n] = Palette.GetColor(450 + n).ToArgb();
								}
								break;
							case RadarPaletteEnum.White:
								for (int n = 0; n < colors.Length; n++) 
								{
									colors[n] = Palette.GetColor(550 + n).ToArgb();
								}
								break;
							case RadarPaletteEnum.Standard:
								for (int n = 0; n < colors.Length; n++) 
								{
									colors[n] = Palette.GetColor(600 + n).ToArgb();
								}
								break;
							case RadarPaletteEnum.Enhanced:
								for (int n = 0; n < colors.Length; n++) 
								{
									colors[n] = Palette.GetColor(700 + n).ToArgb();
								}
								break;
                            default:
                                for (int n = 0; n < colors.Length; n++)
                                {
                                    colors[n] = Palette.GetColor(700 + n).ToArgb();
                                }
                                break;
						}
						
						_PPI.SetPalette(colors, true); // this will force the palete to be changed in the PPI class.
					}
                }
			}
		}

		public void CopyTo(IRadarSettings settings)
		{
			_Settings.CopyTo(settings);
		}
		
		/// <summary>
		/// Range saved with the settings, used by InitOffsetSettings to rescale offsets.
		/// </summary>
		public int RangeLocal
		{
			get { return _Settings.RangeLocal; }
		    set
			{
				lock(this)
				{
					_Settings.RangeLocal = value;
				}
			} 
		}

		/// <summary>
		/// After storing the value, CheckIfHeadingIsAvailable may turn true motion back to sea when
		/// heading or position is unreliable. True motion with an offset switches the position mode
		/// to Center.
		/// </summary>
		public MotionEnum MotionMode
		{
			get { return _Settings.MotionMode; }
			set 
			{
				lock(this)
				{
					_Settings.MotionMode = value;

					this.CheckIfHeadingIsAvailable();

					if ((_Settings.MotionMode == MotionEnum.True) &&
						(_Settings.PositionMode == PositionEnum.Offset))
					{
                        this.PositionMode = PositionEnum.Center;
					}
				}
			}
		}

		/// <summary>
		/// The heading check may force Heading orientation back; the PPI is cleared only when
		/// trails are on.
		/// </summary>
		public OrientationEnum Orientation
		{
			get { return _Settings.Orientation; }
			set
			{
				lock(this)
				{
					_Settings.Orientation = value;

					this.CheckIfHeadingIsAvailable();

                    if (_PPI != null && _Settings.EnableTargetTrail)
                    {
                        this.ResizeAndClearPPI();
                    }
				}
			}
		}

		/// <summary>
		/// Does nothing for an unchanged value. Modes other than Offset are remembered for
		/// RestorePositionMode and recenter the view; for Offset the caller sets the center. The
		/// PPI is resized and cleared and the event is raised.
		/// </summary>
		public PositionEnum PositionMode
		{
			get { return _Settings.PositionMode; }
			set
			{
				lock(this)
				{
					if (_Settings.PositionMode == value) return;

					_Settings.PositionMode = value;

					if (_Settings.PositionMode != PositionEnum.Offset)
					{
						_PrePositionMode = value;
                        Center = ResetCenter();
                    }

                    if (_PPI != null)
                    { 
                        this.ResizeAndClearPPI();
                    }

					OnPositionModeChanged(this, new EventArgs());
				}
			}
		}
		
		public VectorRefEnum VectorRef
		{
			get { return _Settings.VectorRef; }
			set { _Settings.VectorRef = value; }
		}

		public bool ActiveWaypointOn
		{
			get { return _Settings.ActiveWaypointOn; }
			set { _Settings.ActiveWaypointOn = value; }
		}
		public bool ActiveRouteOn
		{
			get { return _Settings.ActiveRouteOn; }
			set { _Settings.ActiveRouteOn = value; }
		}
		public bool ActiveRouteDetailsOn
		{
			get { return _Settings.ActiveRouteDetailsOn; }
			set { _Settings.ActiveRouteDetailsOn = value; }
		}

		public bool RingsOn
		{
			get { return _Settings.RingsOn; }
			set { _Settings.RingsOn = value; }
		}

		public bool ShowMarpaTargetData
		{
			get { return _Settings.ShowMarpaTargetData; }
			set { _Settings.ShowMarpaTargetData = value; }
		}

		public bool ShowCPA
		{
			get { return _Settings.ShowCPA; }
			set { _Settings.ShowCPA = value; }
		}

		public bool ShowTargetHistory
		{
			get { return _Settings.ShowTargetHistory; }
			set { _Settings.ShowTargetHistory = value; }
		}

		public bool ShowSafeRing
		{
			get { return _Settings.ShowSafeRing; }
			set { _Settings.ShowSafeRing = value; }
		}

		public TargetTypeEnum TargetType
		{
			get { return _Settings.TargetType; }
			set { _Settings.TargetType = value; }
		}

		public bool EBLVRM1On
		{
			get { return _Settings.EBLVRM1On; }
			set { _Settings.EBLVRM1On = value; }
		}
		
		public bool EBLVRM2On
		{
			get { return _Settings.EBLVRM2On; }
			set { _Settings.EBLVRM2On = value; }
		}
		
		public bool EBLVRM1DetailsOn
		{
			get { return _Settings.EBLVRM1DetailsOn; }
			set { _Settings.EBLVRM1DetailsOn = value; }
		}
		
		public bool EBLVRM2DetailsOn
		{
			get { return _Settings.EBLVRM2DetailsOn; }
			set { _Settings.EBLVRM2DetailsOn = value; }
		}

		public bool HeadingOn
		{
			get { return _Settings.HeadingOn; }
			set { _Settings.HeadingOn = value; }
		}
		
		public bool NorthIndicatorOn
		{
			get { return _Settings.NorthIndicatorOn; }
			set { _Settings.NorthIndicatorOn = value; }
		}

		public EBLReferenceEnum EBLRef
		{
			get { return _Settings.EBLRef; }
			set { _Settings.EBLRef = value; }
		}

		/// <summary>
		/// Stored and pushed to the PPI at once.
		/// </summary>
		public bool EnableTargetTrail
		{
			get { return _Settings.EnableTargetTrail; }
			set 
			{
				_Settings.EnableTargetTrail = value;

                if (_PPI != null)
                {
                    _PPI.TrailsEnabled = _Settings.EnableTargetTrail;
                }
			}
		}

		public int TargetTrailValue
		{
			get { return _Settings.TargetTrailValue; }
			set
			{
                _Settings.TargetTrailValue = value;

                // intensities decay fully every onesweep_time
                // therefore we must multiply the speed to set a particular
                // trail
                // set the trails with these values

                RadarHandler rh = SharedModuleManager.RadarHandler;
                
                int oneSweepTime = rh.OneSweepTime;
                
                byte trailHiThresh = rh.TargetTrailHiThresh;
                // Integer arithmetic: for example value 300, hiThresh 10 and sweep 2000 give 20000
                // / 1000 = 20, so cycle 15. The byte cast keeps only the low 8 bits of a larger
                // quotient, and a product under 1000 makes the divisor 0, which throws.
                byte trailCycle = (byte)((value) / ((trailHiThresh*oneSweepTime)/1000)); // convert to seconds
                
                byte trailStep = 1;
                byte trailLoThresh = 1;

                SetTrails(trailCycle, trailStep, trailLoThresh, trailHiThresh);
			}
		}

        /// <summary>
        /// Reads false and ignores writes when there is no PPI.
        /// </summary>
        public bool TargetExpansion
        {
			get 
			{
                if (_PPI == null) return false;
				return _PPI.PeakBufferController.TargetStretchEnabled; 
			}
			set 
			{
                if (_PPI == null) return;
				_PPI.PeakBufferController.TargetStretchEnabled = value;
			}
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

        public bool EBLVRM1OffsetEnabled
        {
            get { return _Settings.EBLVRM1OffsetEnabled; }
            set { _Settings.EBLVRM1OffsetEnabled = value; }
        }
        
        public bool EBLVRM2OffsetEnabled
        {
            get { return _Settings.EBLVRM2OffsetEnabled; }
            set { _Settings.EBLVRM2OffsetEnabled = value; }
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
        
        /// <summary>
        /// SetAzimuth adds each azimuth change to it, and ChangeOffset sets it to a course.
        /// </summary>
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
            get { return _Settings.ShowMarpaTargets; }
            set { _Settings.ShowMarpaTargets = value; }
        }

        /// <summary>
        /// Moves the marker to Point.Empty rather than removing it.
        /// </summary>
        public void ClearPositionMarker()
        {
            Layer layer = GetLayer(RadarLayerEnum.CursorCapture.ToString());

            if (layer != null)
            {
                IShape shape = layer.FindFirst(new PositionMarkerShapeSearch());

                if (shape != null)
                {
                    (shape as RadarPositionMarkerSymbol).SetPosition(Point.Empty);
                }
            }
        }

        /// <summary>
        /// Adds a marker symbol at the cursor's device position if none exists, otherwise moves the
        /// existing one there.
        /// </summary>
        public void SetPositionMarker()
        {
            Layer layer = GetLayer(RadarLayerEnum.CursorCapture.ToString());

            if (layer != null)
            {
                GlobePoint globePoint = CursorPosition();
                Point p = GetContext().ToDev(globePoint); 

                IShape shape = layer.FindFirst(new PositionMarkerShapeSearch());

                if (shape == null)
                {
                    layer.Add(new RadarPositionMarkerSymbol(p, 1, 19, 2, globePoint));
                }
                else
                {
                    (shape as RadarPositionMarkerSymbol).SetPosition(p);
                }
            }
        }
        
        /// <summary>
        /// Converts the marker's device point back to a globe point; it returns GlobePoint.Zero
        /// when there is no layer or marker.
        /// </summary>
        public GlobePoint GetMarkerSymbolPosition()
        {
            Layer layer = GetLayer(RadarLayerEnum.CursorCapture.ToString());

            if (layer != null)
            {
                RadarPositionMarkerSymbol s = layer.FindFirst(new PositionMarkerShapeSearch()) as RadarPositionMarkerSymbol;

                if (s != null)
                {
                    Point p = s.GetPosition();
                    return _GdiContext.ToGlobe(p);
                }
            }

            return GlobePoint.Zero;
        }

        /// <summary>
        /// Returns Point.Empty when there is no layer or marker.
        /// </summary>
        public Point GetMarkerPosition()
        {
            Layer layer = GetLayer(RadarLayerEnum.CursorCapture.ToString());

            if (layer != null)
            {
                RadarPositionMarkerSymbol s = layer.FindFirst(new PositionMarkerShapeSearch()) as RadarPositionMarkerSymbol;

                if (s != null)
                {
                    return s.GetPosition();
                }
            }

            return Point.Empty;
        }
    }
}
