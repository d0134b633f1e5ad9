/*
 * Keeps one radar guard zone (a ring sector around the vessel, set by bearing and width in degrees
 * and by inner and outer radius in meters), draws it on a radar canvas and lets the user edit it.
 * Contains hit-tests a pointer position and records in _Indicator which part of the zone is under
 * it: an edge, the inner or outer ring, or the centre. Move then reads that indicator to decide
 * how a dragged globe point changes the zone, so Contains must run before Move for a drag to have
 * any effect. The stepping overloads taking a bool also set _Indicator, so Draw can highlight the
 * part just changed. The canvas given to the constructor supplies vessel position, heading and
 * display range through _vInfo and _RInfo.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.Applications.Radar
{
    public class GuardZoneSymbol : IShape, ISymbolSelect, ISymbolOnOff
    {

        #region Constants

        /// <summary>
        /// Defaults chosen by zone number: zone 0 takes the GZ1 values and every other number takes
        /// GZ2. The range factors are multiplied by the current display range, so at a range of
        /// 1000 m zone 0 starts at 250–450 m and other zones at 600–700 m.
        /// </summary>
        private const double GZ1BearingDefault = 0.0;
        private const double GZ2BearingDefault = 0.0;
        private const double GZ1WidthDefault = 60.0;
        private const double GZ2WidthDefault = 45.0;
        private const double GZ1StartRangeFactorDefault = 0.25;
        private const double GZ2StartRangeFactorDefault = 0.6;
        private const double GZ1EndRangeFactorDefault = 0.45;
        private const double GZ2EndRangeFactorDefault = 0.7;

        #endregion

        #region Members

        /// <summary>
        /// _vInfo and _RInfo both come from casting the canvas, so each is null when the canvas
        /// does not implement that interface; the hit-test, drawing and drag code reads them
        /// without a null check.
        /// </summary>
        private IVesselInfo _vInfo;
        private IRangeInfo _RInfo;
        private Canvas _Canvas;

        /// <summary>
        /// The zone data; it is also the lock object for the setters and for Move.
        /// </summary>
        private RadarGuardZone _GZ;
        /// <summary>
        /// Which part of the zone the last hit-test or step edit picked; Move and DrawSelection
        /// choose their work from it.
        /// </summary>
        private GuardZoneSelectionEnum _Indicator = GuardZoneSelectionEnum.Radius;
        private bool _Selected;
        
        #endregion

        #region Ctors

        /// <summary>
        /// Sets up nothing: the zone stays null, no canvas is stored and the indicator keeps its
        /// Radius initializer.
        /// </summary>
        public GuardZoneSymbol()
        {
        }

        /// <summary>
        /// Same as creating zone number 0 of type Circular.
        /// </summary>
        public GuardZoneSymbol(Canvas canvas)
            : this(canvas, 0, GuardZoneEnum.Circular)
        {
            
        }

        /// <summary>
        /// The zone starts with every angle and radius at zero and switched off; only the number
        /// comes from the caller.
        /// </summary>
        public GuardZoneSymbol(Canvas canvas, int number, GuardZoneEnum type = GuardZoneEnum.Circular)
        {
            
            _GZ = new RadarGuardZone(number, 0.0, 0.0, 0.0, 0.0, false, 0);
            _Canvas = canvas;
            _Indicator = GuardZoneSelectionEnum.Undefined;
            _Selected = false;
            _vInfo = canvas as IVesselInfo;
            _RInfo = canvas as IRangeInfo;
            // Default angles and radii are applied only when the canvas provides both vessel and
            // range info; otherwise they stay at zero.
            if (_vInfo != null && _RInfo != null)
				Init(type);
        }
        #endregion

        #region Exported Fcts

        /// <summary>
        /// Gets the "number" (zero based index) of this guard zone.
        /// </summary>
        public Int32 Number
        {
            get
            {
                return _GZ.Number;
            }
        }

        /// <summary>
        /// Gets or sets the NorthRel
        /// false :  angle is relative to boat
        /// true :  angle is relative to north
        /// </summary>
        public Int32 NorthRel
        {
            // Elsewhere a value equal to (int)GuardZoneAngleMode.NorthRelative means angles are
            // measured from north, and any other value means the vessel heading is added to them.
            get
            {
                return _GZ.NorthRelative;
            }
            set
            {
                _GZ.NorthRelative = value;
            }
        }
        /// <summary>
        /// Gets or sets the selected indicator.
        /// </summary>
        public virtual Boolean Selected
        {
            get
            {
                return _Selected;
            }
            set
            {
                _Selected = value;
                // Clearing the selection also clears the picked part, so Move makes no change and
                // Draw draws no highlight until the next hit-test.
                if (!value)
                {
                    _Indicator = GuardZoneSelectionEnum.Undefined;
                }
            }
        }

        /// <summary>
        /// Gets or sets the selection indicator.
        /// </summary>
        /// <value>The selection indicator.</value>
        public virtual GuardZoneSelectionEnum SelectionIndicator
        {
            get
            {
                return _Indicator;
            }
            set
            {
                _Indicator = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="GuardZoneSymbol"/> is active.
        /// </summary>
        /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
        public virtual Boolean On
        {
            get
            {
                return _GZ.On;
            }
            // While off, Contains returns false and Draw draws nothing.
            set
            {
                _GZ.On = value;
            }
        }

        /// <summary>
        /// Gets the guard zone.
        /// </summary>
        /// <returns></returns>
        public virtual RadarGuardZone GetGuardZone()
        {
            // The zone is a reference type (it is used as a lock), so this returns the live
            // object; the lock is released on return and later reads by the caller are not guarded
            // by it.
            lock (_GZ)
            {
                return _GZ;
            }
        }

        /// <summary>
        /// Sets the range in meters
        /// </summary>
        /// <param name="inner">inner</param>
        /// <param name="outer">outer</param>
        public void SetRange(Int32 inner, Int32 outer)
        {
            lock (_GZ)
            {
                _GZ.Inner = inner;
                _GZ.Outer = outer;
            }
        }

        /// <summary>
        /// Sets the bearing
        /// </summary>
        /// <param name="bearing">bearing</param>
        public void SetBearing(Int16 bearing)
        {
            // The value is stored as given, in whole degrees, unlike SetGuardZone, which divides
            // by ten.
            lock (_GZ)
            {
                _GZ.Bearing = bearing;
            }
        }
        
        /// <summary>
        /// Sets the angle in degrees
        /// </summary>
        /// <param name="width">width</param>
        public void SetWidth(Int16 width)
        {
            lock (_GZ)
            {
                _GZ.Width = width;
            }
        }
        /// <summary>
        /// Sets all parameters of the guard zone
        /// </summary>
        /// <param name="northRel"></param>
        /// <param name="on"> 0=off. 1=on</param>
        /// <param name="inner"></param>
        /// <param name="outer"></param>
        /// <param name="bearing">in degrees x 10</param>
        /// <param name="width">in degrees x 10</param>
        public void SetGuardZone(Int32 northRel, Byte on,
            Int32 inner, Int32 outer, Int16 bearing, Int16 width)
        {
            // bearing and width arrive in tenths of a degree. Example: bearing 3605 becomes 360.5
            // % 360 = 0.5°.
            lock (_GZ)
            {
                //round width 359.95 to 360
                _GZ.Bearing = ((Convert.ToDouble(bearing) / 10.0) % 360.0);
                // A width that rounds to 360° is kept as a full circle instead of being wrapped to
                // about 0 by the modulo. Example: 3595 gives 359.5, which rounds away from zero to
                // 360, so the width becomes 360; 3594 gives 359.4, which rounds to 359, so it
                // stays 359.4.
                _GZ.Width = (Math.Round(width / 10.0, MidpointRounding.AwayFromZero) == 360) ? 360 : ((Convert.ToDouble(width) / 10.0) % 360.0);
                _GZ.NorthRelative = northRel;
                _GZ.Inner = inner;
                _GZ.Outer = outer;
                // Only the exact GZStatus.ON byte switches the zone on; any other byte switches it
                // off.
                _GZ.On = (on == (byte)GZStatus.ON);
            }

        }

        /// <summary>
        /// Sets the type
        /// </summary>
        /// <param name="type"></param>
        public void SetType(GuardZoneEnum type)
        {
            lock (_GZ)
            {
                // Full makes a whole circle. Any other type gets the per-number sector defaults.
                // The radii are not touched either way.
                if (type == GuardZoneEnum.Full)
                {
                    _GZ.Bearing = 0.0;
                    _GZ.Width = 360.0;
                }
                else
                {
                    _GZ.Bearing = _GZ.Number == 0 ? GZ1BearingDefault : GZ2BearingDefault;
                    _GZ.Width = _GZ.Number == 0 ? GZ1WidthDefault : GZ2WidthDefault;
                }
            }
        }

        /// <summary>
        /// Steps the inner radius by 1 m. The result is clamped to at least 0 and to at most 10 m
        /// inside the outer radius. Example: outer 100, inner 90, up gives 91, which is clamped
        /// back to 90.
        /// </summary>
        public virtual void SetInner(bool up)
        {
            const double delta = 1;//in meters   
            double outerLimit = _GZ.Outer - 10.0;
            double dir = (up ? +delta : -delta);

            double tmpInner = _GZ.Inner + dir;
            if (tmpInner < 0) tmpInner = 0;
            if (tmpInner >= outerLimit) tmpInner = outerLimit;

            _GZ.Inner = tmpInner;

            // Marks the inner ring as the edited part so Draw highlights it.
            _Indicator = GuardZoneSelectionEnum.Circle;

        }

        /// <summary>
        /// Moves the whole band 1 m outward or inward while keeping its depth. Example: inner 200,
        /// outer 300, up gives 201–301. The second clamp keeps the outer radius at or above the
        /// band depth, which keeps the recomputed inner radius at or above zero.
        /// </summary>
        public virtual void SetOuter(bool up)
        {
            double innerLimit = _GZ.Inner + 10.0;
            double delta = (_GZ.Outer - _GZ.Inner);//preserve trapezoid width when relocating

            double dir = 1.0;//1 meter

            double tmpOuter = (up ? _GZ.Outer + dir : _GZ.Outer - dir);
            if (tmpOuter <= innerLimit)
                tmpOuter = innerLimit;
            if (tmpOuter < delta)
                tmpOuter = delta;

            _GZ.Outer = tmpOuter;
            _GZ.Inner = (_GZ.Outer - delta);//preserve trapezoid width when relocating

            _Indicator = GuardZoneSelectionEnum.Radius;

        }

        /// <summary>
        /// up turns the zone 1° to lower bearings. The value is not wrapped here, so it can go
        /// below 0 or above 360.
        /// </summary>
        public virtual void SetBearing(bool up)
        {
            int i = (up ? -1 : +1);
            _GZ.Bearing += i;
            _Indicator = GuardZoneSelectionEnum.AngMid;            
        }

        /// <summary>
        /// Each step changes the width by 2° and the bearing by 1° in the same direction as half
        /// that change, so the edge at bearing + width/2 stays put and only the opposite edge
        /// moves, by 2°. Widening stops once the width reaches 357° and narrowing once it is 2° or
        /// less. Example: bearing 0 and width 60, down gives bearing −1 and width 62, with the edge
        /// at 30° unchanged.
        /// </summary>
        public virtual void SetWidth(bool up)
        {
            if (!up)//down
            {
                if (Math.Abs(_GZ.Width) < (360-3))
                {
                    _GZ.Bearing -= 1.0;
                    _GZ.Width += 2.0;
                }
            }
            else//up
            {
                if (Math.Abs(_GZ.Width) > 2)
                {
                    _GZ.Bearing += 1.0;
                    _GZ.Width -= 2.0;
                }
            }
            _Indicator = GuardZoneSelectionEnum.Mid;

        }

        /// <summary>
        /// Invalidates the object.
        /// </summary>
        /// <returns></returns>
        public bool Invalidate()
        {
            // Resets the radii to their defaults when the outer radius lies beyond the display
            // range or inside 10% of it, and returns true only then. Example: at range 1000 m an
            // outer radius of 1200 m or of 80 m triggers the reset; the angles are kept.
            bool rv = false;

            double r = _RInfo.Range;
            double rLim = _RInfo.Range * 0.1;

            if (_GZ.Outer > r || _GZ.Outer < rLim)
            {
                this.SetDefaultInOutRadius();
                rv = true;
            }
            return rv;
        }

        public void OnRemove()
        {
        }

        #endregion

        #region ISymbol Exported Fcts

        /// <exclude />
        public virtual bool Contains(IGlobeContext g, GlobePoint p)
        {

			// Returns true when p falls on the zone or near it. As a side effect it stores in
			// _Indicator which handle the pointer is nearest, and that value decides what Move
			// will do.
			if (!On)		// return false if off
				return false;

            RadarGlobeContext rg = g as RadarGlobeContext;
            if (rg == null)
                return false;
            
            bool found = false;
            Point pos = g.ToDev(p);
            // Distance and course from the vessel to the pointer use rhumb-line calculations, and
            // the distance is then turned into pixels at the current scale.
            IGlobeCalc gc = GlobeCalc.Instance(Curve.Rhumb);
            Distance d = gc.Length(_vInfo.VesselPosition, p);
            Angle angle = gc.Course(_vInfo.VesselPosition, p);
            angle.To360();

            double dPix = d.InMeters / rg.MetersPerPixel;
            Angle vh = _vInfo.VesselHeading;

            double rOuterPix = _GZ.Outer / rg.MetersPerPixel;
            double rInnerPix = _GZ.Inner / rg.MetersPerPixel;
            // Zero radii in pixels become 1 so the ring tests still have a circle to compare
            // against.
            if (rInnerPix == 0) rInnerPix = 1;
            if(rOuterPix  == 0) rOuterPix = 1;    

            // Tolerances: 10 pixels radially around each ring and 5° around each edge.
            const double tRadDev = 10.0;
            const double tAngDef = 5.0;

            // leftEdge is the edge at bearing + width/2, with the heading added in
            // heading-relative mode. rightEdge is that value minus the width. Example: heading 90,
            // bearing 0, width 60 gives edges at 120° and 60°.
            var leftEdge = _GZ.NorthRelative == (int)GuardZoneAngleMode.NorthRelative ? 
                Angle.Deg(_GZ.Bearing + _GZ.Width / 2) : 
                Angle.Deg(_GZ.Bearing + _GZ.Width / 2 + vh.InDeg);

            leftEdge.To360();

            var rightEdge = leftEdge;
            rightEdge.InDeg -= _GZ.Width;
            rightEdge.To360();

            Angle deltaAngleLeft = angle;
            deltaAngleLeft.InDeg = angle.InDeg - leftEdge.InDeg;

            Angle deltaAngleRight = angle;
            deltaAngleRight.InDeg = angle.InDeg - rightEdge.InDeg;

            Angle deltaAngleMid = angle;
            deltaAngleMid.InDeg = angle.InDeg - (vh.InDeg + _GZ.Bearing);

            // Folding each difference with To180 keeps a pointer just across north from an edge
            // close to it. For example, a pointer at 2° and an edge at 358° differ by 4°, not
            // 356°.
            deltaAngleLeft.To180();
            deltaAngleRight.To180();
            deltaAngleMid.To180();

            double angleLegL = deltaAngleLeft.InDeg;
            double angleLegR = deltaAngleRight.InDeg ;
            double angleLegM = deltaAngleMid.InDeg;

            // The centre handle is tested first, so a pointer within it always selects Mid, which
            // drags the whole zone.
            found = IsPointInTheCentreOfTheGZ(g, pos);
            if (found)
            {
                _Indicator = GuardZoneSelectionEnum.Mid;
                return true;
            }
			
            //for dragging control points

			using (GraphicsPath gp = GetGuardPath(rg))
			{
				// Two overlapping pies filled with the alternate rule leave only the ring sector
				// filled. A pointer outside it still counts when the band falls inside a 40-pixel
				// square around the pointer, which gives 20 pixels of slack on every side.
				found = gp.IsVisible(pos);
				if (!found)
				{
					using (Region r = new Region(gp))
					{
						found = r.IsVisible(new Rectangle(pos.X - 20, pos.Y - 20, 40, 40));
					}
				}
			}
            if (!found)
            {
                _Indicator = GuardZoneSelectionEnum.Undefined;
                return false;
            }

            // A full circle has no edges, so only the two rings and the interior can be picked.
            if (_GZ.Width > 359.0)
            {
                if (dPix > rOuterPix - tRadDev && dPix < rOuterPix + tRadDev)
                {
                    _Indicator = GuardZoneSelectionEnum.Radius;
                    return true;
                }
                if (dPix > rInnerPix - tRadDev && dPix < rInnerPix + tRadDev)
                {
                    _Indicator = GuardZoneSelectionEnum.Circle;
                    return true;
                }
                _Indicator = GuardZoneSelectionEnum.Mid;
                return true;
            }
			
            // Treats the sector as too narrow to pick an edge by the 5° tolerance alone when its
            // edges are within 5° of each other. LAngle is chosen when the pointer is farther from
            // the left edge than from the right one, and RAngle otherwise.
            if (Math.Abs(leftEdge.InDeg - rightEdge.InDeg) <= tAngDef)
            {
                if (Math.Abs(angleLegL) > Math.Abs(angleLegR))
                {
                    _Indicator = GuardZoneSelectionEnum.LAngle;
                }
                else
                {
                    _Indicator = GuardZoneSelectionEnum.RAngle;
                }
                return true;
            }

            // When the band is 10 pixels thick or less, the two ring tolerances would overlap, so
            // the side of the band decides: a pointer beyond the outer ring picks the outer ring
            // and one at or inside the inner ring picks the inner ring, with edges within 5°
            // taking priority. A pointer between the rings falls through to the general tests
            // below.
            if (rOuterPix - rInnerPix <= tRadDev)
            {

                found = IsPointInTheCentreOfTheGZ(g, pos);
                if (found)
                {
                    _Indicator = GuardZoneSelectionEnum.Mid;
                    return true;
                }

                if (dPix > rOuterPix)
                {
                    if (Math.Abs(angleLegR) < tAngDef)
                    {
                        _Indicator = GuardZoneSelectionEnum.RAngle;
                        return true;
                    }
                    if (Math.Abs(angleLegL) < tAngDef)
                    {
                        _Indicator = GuardZoneSelectionEnum.LAngle;
                        return true;
                    }
                    _Indicator = GuardZoneSelectionEnum.Radius;
                    return true;
                }
                if (dPix <= rInnerPix)
                {
                    if (Math.Abs(angleLegR) < tAngDef)
                    {
                        _Indicator = GuardZoneSelectionEnum.RAngle;
                        return true;
                    }
                    if (Math.Abs(angleLegL) < tAngDef)
                    {
                        _Indicator = GuardZoneSelectionEnum.LAngle;
                        return true;
                    }
                    _Indicator = GuardZoneSelectionEnum.Circle;
                    return true;
                }
            }

            // Near the outer ring an edge within 5° wins, so corners pick the edge; the right edge
            // is tested before the left one.
            if (dPix > rOuterPix - tRadDev && dPix < rOuterPix + tRadDev)
            {
                if (Math.Abs(angleLegR) < tAngDef)
                {
                    _Indicator = GuardZoneSelectionEnum.RAngle;
                    return true;
                }
                if (Math.Abs(angleLegL) < tAngDef)
                {
                    _Indicator = GuardZoneSelectionEnum.LAngle;
                    return true;
                }
                _Indicator = GuardZoneSelectionEnum.Radius;
                return true;
            }

            // Same rule for the inner ring.
            if (dPix > rInnerPix - tRadDev && dPix < rInnerPix + tRadDev)
            {
                if (Math.Abs(angleLegR) < tAngDef)
                {
                    _Indicator = GuardZoneSelectionEnum.RAngle;
                    return true;
                }
                if (Math.Abs(angleLegL) < tAngDef)
                {
                    _Indicator = GuardZoneSelectionEnum.LAngle;
                    return true;
                }
                _Indicator = GuardZoneSelectionEnum.Circle;
                return true;
            }

            // Away from both rings, only the edges remain to test; here the left edge is tested
            // first.
            if (Math.Abs(angleLegL) < tAngDef)
            {
                _Indicator = GuardZoneSelectionEnum.LAngle;
                return true;
            }
            if (Math.Abs(angleLegR) < tAngDef)
            {
                _Indicator = GuardZoneSelectionEnum.RAngle;
                return true;
            }
            // Anywhere else on the band drags the whole zone.
            _Indicator = GuardZoneSelectionEnum.Mid;
            return true;
        }

        /// <summary>
        /// The centre handle lies on the mid bearing, halfway between the two radii. Example: inner
        /// 200 m and outer 400 m put it 300 m from the vessel. The pointer hits it when it is
        /// within 10 units of that point's screen position, which is the same point Draw marks with
        /// a cross and the zone label.
        /// </summary>
        private bool IsPointInTheCentreOfTheGZ(IGlobeContext g, Point pos)
        {
            const double eps = 10.0;//ctrl pt relative to gz

            IGlobeCalc gc = GlobeCalc.Instance(Curve.Rhumb);

            Angle midBearing = _GZ.NorthRelative == (int)GuardZoneAngleMode.NorthRelative ? 
                Angle.Deg(_GZ.Bearing) : 
                Angle.Deg(_GZ.Bearing + _vInfo.VesselHeading.InDeg);

            midBearing.To360();
            double halfWayDistance = _GZ.Inner + (_GZ.Outer - _GZ.Inner) / 2;
            var centerPoint = gc.Travel(_vInfo.VesselPosition,
                                       midBearing, Distance.Meters(halfWayDistance));
            return g.InCircle(centerPoint, (int)eps, pos);
        }

        /// <exclude />
        public string Label
        {
            // No label is kept: the getter returns an empty string and the setter ignores its
            // value.
            get
            {
                return "";
            }
            set
            {
            }

        }

        /// <exclude />
        public virtual void Move(GlobePoint pos)
        {
            // Applies a drag according to the part Contains picked. Undefined or any other value
            // changes nothing. SetRAngle takes the canvas lock inside this one, so the lock order
            // is zone first, then canvas.
            lock (_GZ)
            {
                switch (_Indicator)
                {
                    default:
                        break;
                    // A pick of LAngle is handled by SetRAngle, and a pick of RAngle by SetLAngle
                    // further down.
                    case GuardZoneSelectionEnum.LAngle:/// left    angle
                        SetRAngle(pos);
                        break;
                    case GuardZoneSelectionEnum.Circle:/// Inner radius
                        SetInner(pos);
                        break;
                    case GuardZoneSelectionEnum.Radius:/// Outer radius
                        SetOuter(pos);
                        break;
                    case GuardZoneSelectionEnum.RAngle:/// right   angle
                        SetLAngle(pos);
                        break;
                    case GuardZoneSelectionEnum.AngMid:/// middle  angle
                        SetBearing(pos);
                        break;
                    case GuardZoneSelectionEnum.Mid:/// Mid position
                        SetMiddlePosition(pos);
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the outline in device pixels, centred on the vessel's screen position. The caller
        /// owns the returned path and must dispose it. A null context gives an empty path.
        /// </summary>
        public GraphicsPath GetGuardPath(RadarGlobeContext g)
        {
            GraphicsPath path = new GraphicsPath();
            try
            {
                if (g != null)
                {
                    Point pos = g.ToDev(_vInfo.VesselPosition);
                    double oR = _GZ.Outer / g.MetersPerPixel;
                    double iR = _GZ.Inner / g.MetersPerPixel;
                    if (iR < 1)
                        iR = 1;
                    if (oR < 1)
                        oR = 1;
                    // GDI+ measures angles clockwise from the 3 o'clock direction while bearings
                    // count clockwise from north, so 90° is subtracted, and the canvas azimuth is
                    // removed to follow display rotation. The arc starts at bearing + width/2 and
                    // sweeps back across the width. Example: north-relative, bearing 0, width 60,
                    // azimuth 0 gives start −60 and sweep −60, covering compass bearings 330°
                    // through 30°.
                    double startAngle =
                        (_GZ.NorthRelative == (int)GuardZoneAngleMode.NorthRelative) ?
                        _GZ.Bearing + _GZ.Width / 2 - _Canvas.Azimuth.InDeg - 90.0 :
                        _GZ.Bearing + _GZ.Width / 2 + (_vInfo.VesselHeading.InDeg - _Canvas.Azimuth.InDeg) - 90.0;
                    double sweepAngle = -Math.Abs(_GZ.Width);

                    Point outerTopLeft = new Point(pos.X - Convert.ToInt32(oR),
                        pos.Y - Convert.ToInt32(oR));
                    Point innerTopLeft = new Point(pos.X - Convert.ToInt32(iR),
                        pos.Y - Convert.ToInt32(iR));

                    path.AddPie(outerTopLeft.X, outerTopLeft.Y,
                        Convert.ToInt32(oR * 2), Convert.ToInt32(oR * 2), Convert.ToSingle(startAngle), Convert.ToSingle(sweepAngle));

                    path.AddPie(innerTopLeft.X, innerTopLeft.Y,
                        Convert.ToInt32(iR * 2), Convert.ToInt32(iR * 2), Convert.ToSingle(startAngle), Convert.ToSingle(sweepAngle));

                    // Alternate fill leaves the inner pie unfilled where the two pies overlap, so
                    // only the ring sector is filled.
                    path.FillMode = FillMode.Alternate;
                }
            }
            catch (Exception)
            {
                //Could be if oR == 0 and iR == 0
            }

            return path;
        }

        /// <exclude />
        public virtual void Draw(IGlobeContext g)
        {
            if (!On)		// if off , don't draw
                return;

            // Runs under the canvas lock and restores the saved graphics settings at the end, so
            // brush and pen changes made here do not leak to other symbols.
            lock (_Canvas)
            {
                IGraphicsSettings gfxSettings = g.Save();
                if (_Selected)
                {
                    g.Brush = g.GetSharedBrush((int)SharedBrushes.GuardZoneBorder);
                    g.Pen = g.GetSharedPen((int)SharedPen.GuardZoneSelected);
                }
                else
                {
                    // Unselected zone 0 and every other zone each get their own brush and pen; a
                    // selected zone uses the selection styles whatever its number.
                    g.Brush = (Number == 0) ?
                              g.GetSharedBrush((int)SharedBrushes.Track_Targets__Selected_Heading_Marker_) :
                              g.GetSharedBrush((int)SharedBrushes.GPS_wind_vectors);
                    g.Pen = (Number == 0) ?
                            g.GetSharedPen((int)SharedPen.GuardZoneUnSelected1) :
                            g.GetSharedPen((int)SharedPen.GuardZoneUnSelected2);
                }

                var rg = g as RadarGlobeContext;
                GraphicsPath path = GetGuardPath(rg);

                g.Graphics.FillPath(g.Brush, path);
                g.Graphics.DrawPath(g.Pen, path);
                // Disposed here because GetGuardPath hands ownership to the caller.
                path.Dispose();
            
                // Repeats the centre-point calculation of IsPointInTheCentreOfTheGZ so the cross
                // is drawn where the centre handle is hit-tested.
                Angle midBearing = _GZ.NorthRelative == (int)GuardZoneAngleMode.NorthRelative ? 
                    Angle.Deg(_GZ.Bearing) : 
                    Angle.Deg(_GZ.Bearing + _vInfo.VesselHeading.InDeg);
                midBearing.To360();
                double halfWayDistance = _GZ.Inner + (_GZ.Outer - _GZ.Inner) / 2;
                var centerPoint = GlobeCalc.Instance(Curve.Rhumb).Travel(_vInfo.VesselPosition,
                                           midBearing, Distance.Meters(halfWayDistance));
                g.DrawCross(centerPoint, 10, false);
                
                g.Brush = null;
                // The picked part is highlighted with a 3-pixel dashed, round-capped pen. The dash
                // style and width are then put back, but the end cap is set to NoAnchor rather
                // than to its earlier value.
                if (_Selected && _Indicator != GuardZoneSelectionEnum.Undefined)
                {
                    DashStyle oldDashStyle = g.Pen.DashStyle;
                    Single oldWidth = g.Pen.Width;
                    g.Pen.DashStyle = DashStyle.Dash;
                    g.Pen.EndCap = LineCap.Round;
                    g.Pen.Width = 3;
                    DrawSelection(g);
                    g.Pen.DashStyle = oldDashStyle;
                    g.Pen.EndCap = LineCap.NoAnchor;
                    g.Pen.Width = oldWidth;
                }
                if (_Selected)
                {
                    g.Brush = g.GetSharedBrush((int)SharedBrushes.Solid_Yellow);
                }
                else
                {
                    g.Brush = (Number == 0) ?
                              g.GetSharedBrush((int)SharedBrushes.GuardZoneUnSelected1) :
                              g.GetSharedBrush((int)SharedBrushes.GuardZoneUnSelected2);
                }

                // Shows the zone number counted from one, so zone 0 is labelled "1".
                g.DrawText(centerPoint, (Number + 1).ToString(), 1, -1);

                g.Restore(gfxSettings);
            }

        }

        #endregion
        
        #region internals

        /// <summary>
        /// Draws only the part named by _Indicator: an edge line out to the outer radius, the inner
        /// or outer circle, the mid-bearing line, or the centre cross. The circle cases cast the
        /// context to GdiSmallAreaContext to get the scale, and the cast throws
        /// InvalidCastException for any other context type.
        /// </summary>
        private void DrawSelection(IGlobeContext g)
        {
            Angle h = _vInfo.VesselHeading;
            switch (_Indicator)
            {
                case GuardZoneSelectionEnum.LAngle:
                    if (_GZ.NorthRelative == (int)GuardZoneAngleMode.NorthRelative)
                    {
                        g.DrawLine(_vInfo.VesselPosition,
                            Angle.Deg(_GZ.Bearing + _GZ.Width / 2),
                            Distance.Meters(_GZ.Outer));

                    }
                    else
                    {
                        g.DrawLine(_vInfo.VesselPosition,
                            Angle.Deg(h.InDeg + _GZ.Bearing + _GZ.Width / 2),
                            Distance.Meters(_GZ.Outer));
                    }
                    break;

                case GuardZoneSelectionEnum.Circle:
                    g.DrawCircle(_vInfo.VesselPosition,
                        Convert.ToInt32(_GZ.Inner / ((GdiSmallAreaContext)g).MetersPerPixel));
                    break;

                case GuardZoneSelectionEnum.Radius:
                    g.DrawCircle(_vInfo.VesselPosition,
                        Convert.ToInt32(_GZ.Outer / ((GdiSmallAreaContext)g).MetersPerPixel));
                    break;

                case GuardZoneSelectionEnum.RAngle:
                    if (_GZ.NorthRelative == (int)GuardZoneAngleMode.NorthRelative)
                    {
                        g.DrawLine(_vInfo.VesselPosition,
                            Angle.Deg(_GZ.Bearing - _GZ.Width / 2),
                            Distance.Meters(_GZ.Outer));
                    }
                    else
                    {
                        g.DrawLine(_vInfo.VesselPosition,
                            Angle.Deg(_vInfo.VesselHeading.InDeg + _GZ.Bearing - _GZ.Width / 2),
                            Distance.Meters(_GZ.Outer));
                    }
                    break;

                case GuardZoneSelectionEnum.AngMid:
                    if (_GZ.NorthRelative == (int)GuardZoneAngleMode.NorthRelative)
                    {
                        g.DrawLine(_vInfo.VesselPosition,
                            Angle.Deg(_GZ.Bearing),
                            Distance.Meters(_GZ.Outer));
                    }
                    else
                    {
                        g.DrawLine(_vInfo.VesselPosition,
                            Angle.Deg(h.InDeg + _GZ.Bearing),
                            Distance.Meters(_GZ.Outer));
                    }
                    break;
                case GuardZoneSelectionEnum.Mid:
                    Angle midBearing = _GZ.NorthRelative == (int)GuardZoneAngleMode.NorthRelative ? 
                        Angle.Deg(_GZ.Bearing) : 
                        Angle.Deg(_GZ.Bearing + _vInfo.VesselHeading.InDeg);
                    midBearing.To360();
                    double halfWayDistance = _GZ.Inner + (_GZ.Outer - _GZ.Inner) / 2;
                    var centerPoint = GlobeCalc.Instance(Curve.Rhumb).Travel(_vInfo.VesselPosition,
                                                midBearing, Distance.Meters(halfWayDistance));
                    g.DrawCross(centerPoint, 10, false);
                    break;
            }

            
        }

        /// <summary>
        /// Used when an LAngle pick is dragged. It moves the edge at bearing + width/2 to the
        /// pointer's course and shifts the bearing by half the change, so the other edge stays
        /// fixed. Example: bearing 0, width 60, pointer at 40° and a difference of 10° give bearing
        /// 5 and width 70, leaving the other edge at 330°.
        /// </summary>
        private void SetRAngle(GlobePoint pos)
        {
            lock (_Canvas) 
            {
                IGlobeCalc gc = GlobeCalc.Instance(Curve.Rhumb);
                Angle angle = gc.Course(_vInfo.VesselPosition, pos);
                angle.To360();

                Angle ctrlLineLeft = _GZ.NorthRelative == (int)GuardZoneAngleMode.NorthRelative ? 
                    Angle.Deg(_GZ.Bearing + _GZ.Width/2) : 
                    Angle.Deg(_GZ.Bearing + _GZ.Width/2 + _vInfo.VesselHeading.InDeg);
                ctrlLineLeft.To360();

                var delta = Angle.Diff(angle, ctrlLineLeft).InDeg;

                // The first two branches handle an edge and a pointer on opposite sides of north.
                // An edge above 270° with a pointer below 180° counts as the pointer lying
                // clockwise past the edge, which widens the zone; the reverse case narrows it.
                if (ctrlLineLeft.InDeg > 270 && angle.InDeg < 180)
                {
                    // A drag that would make the width exceed 359° or fall below 2° is dropped
                    // whole; it is not clamped.
                    if (_GZ.Width + delta > 359)
                        return;
                    _GZ.Bearing += delta / 2;
                    _GZ.Width += delta;
                }
                else if (angle.InDeg > 270 && ctrlLineLeft.InDeg < 180)
                {
                    if (_GZ.Width - delta < 2)
                        return;
                    _GZ.Bearing -= delta / 2;
                    _GZ.Width -= delta;
                }
                else if (angle.InDeg > ctrlLineLeft.InDeg)
                {
                    if (_GZ.Width + delta > 359)
                        return;
                    _GZ.Bearing += delta / 2;
                    _GZ.Width += delta;
                }
                else
                {
                    if (_GZ.Width - delta < 2)
                        return;
                    _GZ.Bearing -= delta / 2;
                    _GZ.Width -= delta;
                }
            }
        }


        /// <summary>
        /// Used when an RAngle pick is dragged. It moves the edge at bearing − width/2 to the
        /// pointer's course while the edge at bearing + width/2 stays fixed. Example: bearing 0,
        /// width 60, pointer at 340° and a difference of 10° give bearing 5 and width 50, edges
        /// 340° and 30°.
        /// </summary>
        private void SetLAngle(GlobePoint pos)
        {

            IGlobeCalc gc = GlobeCalc.Instance(Curve.Rhumb);
            Angle angle = gc.Course(_vInfo.VesselPosition, pos);
            angle.To360();

            Angle ctrlLineRight = _GZ.NorthRelative == (int)GuardZoneAngleMode.NorthRelative ? 
                Angle.Deg(_GZ.Bearing + _GZ.Width / 2) : 
                Angle.Deg(_GZ.Bearing + _GZ.Width / 2 + _vInfo.VesselHeading.InDeg);
            ctrlLineRight.To360();
            Angle ctrlLineLeft = ctrlLineRight;
            ctrlLineLeft.InDeg -= _GZ.Width;
            ctrlLineLeft.To360();

            var delta = Angle.Diff(angle, ctrlLineLeft).InDeg;
           
            // Mirrors SetRAngle: a pointer clockwise past this edge narrows the zone and one
            // before it widens it, with the two north-crossing cases first and the same 2°–359°
            // width limits.
            if (ctrlLineLeft.InDeg > 270 && angle.InDeg < 180)
            {
                if (_GZ.Width - delta < 2)
                    return;
                _GZ.Bearing += delta / 2;
                _GZ.Width -= delta;
            }
            else if (angle.InDeg > 270 && ctrlLineLeft.InDeg < 180)
            {
                if (_GZ.Width + delta > 359)
                    return;
                _GZ.Bearing -= delta / 2;
                _GZ.Width += delta;
            }
            else if (angle.InDeg > ctrlLineLeft.InDeg)
            {
                if (_GZ.Width - delta < 2)
                    return;
                _GZ.Bearing += delta / 2;
                _GZ.Width -= delta;
            }
            else
            {
                if (_GZ.Width + delta > 359)
                    return;
                _GZ.Bearing -= delta / 2;
                _GZ.Width += delta;
            }

        }

        /// <summary>
        /// Turns the zone to the pointer's course and leaves width and radii unchanged. In
        /// heading-relative mode the heading is removed, so heading 90 and a pointer at 120° give
        /// bearing 30. Because nothing is wrapped, a pointer at 10° gives −80.
        /// </summary>
        private void SetBearing(GlobePoint pos)
        {

            IGlobeCalc gc = GlobeCalc.Instance(Curve.Rhumb);
            Angle angle = gc.Course(_vInfo.VesselPosition, pos);
            angle.To360();
            if (_GZ.NorthRelative == (int)GuardZoneAngleMode.NorthRelative)
            {
                _GZ.Bearing = angle.InDeg;
            }
            else
            {
                _GZ.Bearing = angle.InDeg - _vInfo.VesselHeading.InDeg;
            }
            _Indicator = GuardZoneSelectionEnum.AngMid;
        }


        /// <summary>
        /// Turns the zone toward the pointer like SetBearing and recentres the band on the
        /// pointer's distance, keeping its depth. Example: band 200–400 m and a pointer 1000 m away
        /// give 900–1100 m. A pointer 50 m away gives −50 m for the inner radius, which is raised
        /// to BasicConstants.ONE, and the outer radius is that plus 200.
        /// </summary>
        private void SetMiddlePosition(GlobePoint pos)
        {
            IGlobeCalc gc = GlobeCalc.Instance(Curve.Rhumb);
            Angle angle = gc.Course(_vInfo.VesselPosition, pos);
            angle.To360();

            if (_GZ.NorthRelative == (int)GuardZoneAngleMode.NorthRelative)
            {
                _GZ.Bearing = angle.InDeg;
            }
            else
            {
                _GZ.Bearing = angle.InDeg - _vInfo.VesselHeading.InDeg;
            }

            var centerDistMeters = gc.Length(_vInfo.VesselPosition, pos);
            var trapWidth = _GZ.Outer - _GZ.Inner;

            var startDistMeters = centerDistMeters.InMeters - trapWidth / 2;//new inner radius
            if (startDistMeters < BasicConstants.ONE)
                startDistMeters = BasicConstants.ONE;

            _GZ.Inner = startDistMeters;
            _GZ.Outer = _GZ.Inner + trapWidth;

            _Indicator = GuardZoneSelectionEnum.Mid;
        }


        /// <summary>
        /// Sets the inner radius to the pointer's distance, raised to at least BasicConstants.ONE
        /// and then capped 10 m inside the outer radius. The cap is applied last, so it wins if the
        /// two limits cross.
        /// </summary>
        private void SetInner(GlobePoint p)
        {
            const double minEps = 10.0;//safe limit to outer radius

            double limit = (_GZ.Outer - minEps);
            IGlobeCalc gc = GlobeCalc.Instance(Curve.Rhumb);
            Distance d = gc.Length(_vInfo.VesselPosition, p);
            if (d.InMeters < BasicConstants.ONE)
                d.InMeters = BasicConstants.ONE;
            if (d.InMeters > limit)
                d.InMeters = limit;
            _GZ.Inner = d.InMeters;

            _Indicator = GuardZoneSelectionEnum.Circle;
        }

        /// <summary>
        /// Sets the outer radius to the pointer's distance, kept at least 10 m beyond the inner
        /// radius. No upper limit applies here; Invalidate resets radii that end up beyond the
        /// display range.
        /// </summary>
        private void SetOuter(GlobePoint p)
        {
            const double minEps = 10.0;//safe limit to inner radius

            IGlobeCalc gc = GlobeCalc.Instance(Curve.Rhumb);
            Distance d = gc.Length(_vInfo.VesselPosition, p);
            double limit = (_GZ.Inner + minEps);
            if (d.InMeters < limit)
                d.InMeters = limit;
            _GZ.Outer = d.InMeters;

            _Indicator = GuardZoneSelectionEnum.Radius;
        }

        private void SetIntersection(GlobePoint p)
        {
            _Indicator = GuardZoneSelectionEnum.Undefined;
        }

        /// <summary>
        /// Angles are set first, then radii from the current range. The constructor calls this only
        /// when _RInfo is available.
        /// </summary>
        private void Init(GuardZoneEnum type)
        {
            SetType(type);
            SetDefaultInOutRadius();


        }

        /// <summary>
        /// Example: at range 2000 m zone 0 gets 500–900 m and any other zone 1200–1400 m.
        /// </summary>
        private void SetDefaultInOutRadius()
        {
            _GZ.Inner = _GZ.Number == 0 ? GZ1StartRangeFactorDefault * _RInfo.Range : GZ2StartRangeFactorDefault * _RInfo.Range;
            _GZ.Outer = _GZ.Number == 0 ? GZ1EndRangeFactorDefault * _RInfo.Range : GZ2EndRangeFactorDefault * _RInfo.Range;
        }

        private void SetDefaultAngles()
        {
            _GZ.Bearing = _GZ.Number == 0 ? GZ1BearingDefault : GZ2BearingDefault;
            _GZ.Width = _GZ.Number == 0 ? GZ1WidthDefault : GZ2WidthDefault;
        }

        #endregion
    }

}
