/*
 * Radar range rings and bearing lines that an operator places around the vessel, one pair for slot
 * 1 and one for slot 2. VRMSymbol draws a circle and EBLSymbol a bearing line. Neither keeps its
 * own radius, angle or on/off state: these live in RadarCanvas fields chosen by Number, with 1
 * picking the slot-1 fields and any other value the slot-2 fields. VRMEBLSymbol owns one of each,
 * keeps their centers equal, and can hold them at a stored offset from the vessel. It draws a
 * marker where the line meets the circle and, after a hit test, sends drag input to the part that
 * was hit.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using Torrimex.Obdatra;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.Applications.Radar
{
	// a VRM : Variable Range Marker (circle)
	public class VRMSymbol : IShape, ISymbolSelect, ISymbolOnOff, IMoveCenter
	{
		/// <summary>
		/// Chooses the canvas slot: 1 means the VRM1 fields, any other value the VRM2 fields.
		/// </summary>
		private int _Number;
		private bool _Select;
		private RadarCanvas _Canvas;
	    private GlobePoint _Center;
	    private MarkerSymbol _Marker;

        private string _StrVRM;

        /// <summary>
        /// Slot 1 gets a third of the display range and slot 2 half of it, so the two rings start
        /// apart; a range of 6000 m gives 2000 m and 3000 m.
        /// </summary>
        public void ResetDistance()
        {
            Distance = _Number == 1 ? _Canvas.Range / 3 : _Canvas.Range / 2;
        }
		
		public GlobePoint Center
		{
			get { return _Center; }
			set { _Center = value; }
		}
		
	    public int Number
		{
			get { return _Number; }
			set { _Number = value; }
		}

        /// <summary>
        /// Same result as ResetDistance.
        /// </summary>
        public void SetMaxRange()
        {
            Distance = _Number == 1 ? _Canvas.Range / 3 : _Canvas.Range / 2;
        }

		/// <summary>
		/// Radius in meters, stored on the canvas rather than in this object. Negative values are
		/// stored as 0.
		/// </summary>
		public double  Distance
		{
			set
			{
				if (value < 0)
				{
					if(_Number == 1)
						_Canvas.VRM1DistanceInM = 0.0;
					else
						_Canvas.VRM2DistanceInM = 0.0;
				}
				else
				{
					if (_Number == 1)
						_Canvas.VRM1DistanceInM = value;
					else
						_Canvas.VRM2DistanceInM = value;
				}
			}
			get
			{
				if (_Number == 1)
					return _Canvas.VRM1DistanceInM;
				return _Canvas.VRM2DistanceInM;
			}
		}
		
		public VRMSymbol(int number, RadarCanvas canvas)
		{
			_Canvas = canvas;
			_Center = canvas.VesselPosition;
			_Number = number;
			_Select = false;
		    _Marker = new MarkerSymbol(_Center);
            _StrVRM = Toolkit.LanguageTranslation.LT.Get("VRM");
            ResetDistance();
		}
		
		public void OnRemove()
		{
		}

		/// <summary>
		/// Hits when the point lies near the ring rather than inside it. The meter gap is scaled by
		/// Resolution, the factor Draw uses for the radius, and must be under 10. With Resolution
		/// 0.01 and a 2000 m ring, a point 2500 m away gives 500 × 0.01 = 5, which is a hit.
		/// </summary>
		public bool Contains(IGlobeContext g, GlobePoint p)
		{
			if (!On)
				return false;

			IGlobeCalc gc = GlobeCalc.Instance (Curve.Loxodromic);
			double mdist = gc.Length(_Center, p).InMeters;
			return ( Math.Abs(mdist-Distance) * _Canvas.Resolution < 10);
		}
		
		/// <summary>
		/// Formats the radius with a format string picked for its size, after the translated "VRM"
		/// text plus the slot number. The setter ignores its value.
		/// </summary>
		public string Label
	    {
	        get
	        {
	            double dist = Distance;

                NauticalFormatProvider nfmt = NauticalFormatProvider.Instance;
                string fmtdist = NauticalFormatProvider.DistFmt(dist);
	            string sdist = string.Format(nfmt, fmtdist, dist);

                return string.Format("{0} {1}", _StrVRM + _Number, sdist);
	        }
            set
            {}
	    }
		
		/// <summary>
		/// The new radius is the distance from the center to the point, but only if the point is on
		/// screen. It is raised to at least a tenth of the range; with a 6000 m range, a drag to
		/// 200 m gives a 600 m ring.
		/// </summary>
		public void Move(GlobePoint p)
		{
			IGlobeCalc gc = GlobeCalc.Instance (Curve.Loxodromic);
			Distance d = gc.Length(_Center, p);

			System.Drawing.Point pos = _Canvas.GetContext().ToDev(p);

			if (_Canvas.ClientRectangle.Contains(pos))
			{
				double mind = _Canvas.Range/10;
				if (d.InMeters < mind) d.InMeters = mind;
				Distance = d.InMeters;			
			}		
		}
		
		/// <summary>
		/// Same as the GlobePoint overload, but the screen point is converted to a globe point for
		/// the distance and tested against the client rectangle directly.
		/// </summary>
		public void Move(Point pos)
		{
		    IGlobeCalc gc = GlobeCalc .Instance (Curve.Loxodromic);
			GlobePoint p = _Canvas.GetContext().ToGlobe(pos);
			Distance d = gc.Length(_Center, p);

			if (_Canvas.ClientRectangle.Contains(pos))
			{
				double mind = _Canvas.Range/10;
				if (d.InMeters < mind) d.InMeters = mind;
				Distance = d.InMeters;			
			}		
		}
	
		/// <summary>
		/// Pen 8 marks a selected ring; otherwise pen 29 or 30 by slot. The graphics state is
		/// restored so the pen change does not leak to later shapes.
		/// </summary>
		public void Draw(IGlobeContext g)
		{
			if (!On)
				return;
			_Marker.Pos = _Center;
            _Marker.ScaleX = 0.8f;
            _Marker.ScaleY = 0.8f;
			IGraphicsSettings sv = g.Save();
			g.Brush = null;
			g.Pen = _Select? g.GetSharedPen (8):(Number == 1 ? g.GetSharedPen (29) : g.GetSharedPen (30));
			g.DrawCircle(_Center,(int)(Distance*_Canvas.Resolution));
			_Marker.Draw(g);
			g.Restore(sv);
		}
		
		public bool Selected
		{
			set { _Select = value;}
			get { return _Select;}
		}
		
		/// <summary>
		/// Read from the canvas flag of this slot; the setter ignores its value.
		/// </summary>
		public bool On
		{
			get 
			{
                if (_Number == 1)
				    return _Canvas.EBLVRM1On;
                return _Canvas.EBLVRM2On;
			} 

			set { }
		}

        /// <summary>
        /// Measured from the vessel, not from the current center: a center must stay within half
        /// the range of the vessel.
        /// </summary>
        private bool IsInRange(GlobePoint pos)
        {
            IGlobeCalc gc = GlobeCalc.Instance(Curve.Loxodromic);

            return Math.Abs(gc.Length(_Canvas.VesselPosition, pos).InMeters) < _Canvas.Range / 2;
        }

        /// <summary>
        /// Steps the center by a twentieth of the radius along a true bearing (here east). A 2000 m
        /// ring moves 100 m. The step is dropped if it would leave IsInRange.
        /// </summary>
        public void CenterMoveRight()
        {
            IGlobeCalc gc = GlobeCalc.Instance(Curve.Loxodromic);
            GlobePoint pos = gc.Travel(_Center, Angle.Deg(90), Geo.Distance.Meters(Distance / 20));
            if (IsInRange(pos))
                _Center = pos;
        }

        public void CenterMoveLeft()
        {
            IGlobeCalc gc = GlobeCalc.Instance(Curve.Loxodromic);
            GlobePoint pos = gc.Travel(_Center, Angle.Deg(270), Geo.Distance.Meters(Distance / 20));
            if (IsInRange(pos))
                _Center = pos;
        }

        public void CenterMoveUp()
        {
            IGlobeCalc gc = GlobeCalc.Instance(Curve.Loxodromic);
            GlobePoint pos = gc.Travel(_Center, Angle.Deg(0), Geo.Distance.Meters(Distance / 20));
            if (IsInRange(pos))
                _Center = pos;
        }

        public void CenterMoveDown()
        {
            IGlobeCalc gc = GlobeCalc.Instance(Curve.Loxodromic);
            GlobePoint pos = gc.Travel(_Center, Angle.Deg(180), Geo.Distance.Meters(Distance / 20));
            if (IsInRange(pos))
                _Center = pos;
        }
	}
	
	// EBL : Electronic Bearing Line (line)
	public class EBLSymbol : IShape, ISymbolSelect, ISymbolOnOff
	{
		/// <summary>
		/// Same slot rule as VRMSymbol: 1 selects the EBL1 fields, anything else the EBL2 fields.
		/// </summary>
		private int _Number;
		private bool _Select;
		private GlobePoint _Center;
		private bool _ClockWise;
		private RadarCanvas _Canvas;

        private string _StrEBL;

		public int Number
		{
			get { return _Number; }
			set { _Number = value; }
		}

		public GlobePoint Center
		{
			get { return _Center; }
			set { _Center = value; }
		}
		
		/// <summary>
		/// When ClockWise is false the setter stores the negated value and the getter returns it
		/// unchanged; setting 30 then reads back −30.
		/// </summary>
		public double EBLAngle
		{
			set 
			{
				if (_Number == 1)
					_Canvas.EBL1AngleInDeg = _ClockWise? value : -value;
				else
					_Canvas.EBL2AngleInDeg = _ClockWise ? value : -value; 
			}
			get 
			{ 
				if (_Number == 1)
					return _Canvas.EBL1AngleInDeg;
				
				return _Canvas.EBL2AngleInDeg; 
			}
		}

		public bool ClockWise
		{
			get { return _ClockWise; }
			set { _ClockWise = value; }
		}
		
		
		public EBLSymbol(int number, RadarCanvas canvas)
		{
			_Canvas = canvas;
			_Center = canvas.VesselPosition;
			_ClockWise = true;
			_Select = false;
			_Number = number;
            _StrEBL = Toolkit.LanguageTranslation.LT.Get("EBL");
		}
		
		public void OnRemove()
		{
		}

		/// <summary>
		/// Tests only the bearing from the center to the point, not its distance, and needs it
		/// within 10° of the line. Both angles are folded to ±180 first so 359° and 1° differ by
		/// 2°. With the Double reference the stored angle is relative to the heading: a stored 20°
		/// on heading 100° is a line at 120°, and a point on a 125° course hits.
		/// </summary>
		public bool Contains(IGlobeContext g, GlobePoint p)
		{
			if (!On)
				return false;
			
			IGlobeCalc gc = GlobeCalc.Instance (Curve.Loxodromic);
			Angle c = gc.Course(_Center, p); c.To180();
			Angle lc = (_Canvas.EBLRef == EBLReferenceEnum.Double) ? (Angle.Deg(EBLAngle + _Canvas.VesselHeading.InDeg)) : (Angle.Deg(EBLAngle));
			lc.To180();
			Angle d = c - lc; d.To180();
			return (Math.Abs(d.InDeg) < 10);
		}
        
        public EBLReferenceEnum EBLRef
        {
            get { return _Canvas.EBLRef; }
        }

        /// <summary>
        /// Shows the angle as 0–360. The Double reference uses the relative-bearing format and
        /// other references the true-bearing format.
        /// </summary>
        public string Label
        {
            get
            {
                NauticalFormatProvider nfmt = NauticalFormatProvider.Instance;
                Angle b = Angle.Deg(EBLAngle);
                b.To360();
                return EBLRef == EBLReferenceEnum.Double ? String.Format(nfmt, "{0} {1:ns.BearingRel}", _StrEBL + _Number, b.InDeg) : String.Format(nfmt, "{0} {1:ns.Bearing.Var+u[000]}", _StrEBL + _Number, b.InDeg);
            }
            set
            {}
        }
		
		/// <summary>
		/// Points the line at the pointer. With the Double reference the heading is subtracted
		/// before storing, so a 120° course on heading 100° stores 20° and the line then turns with
		/// the vessel.
		/// </summary>
		public void Move(Point p)
		{
			GlobePoint pos = _Canvas.GetContext().ToGlobe(p);
		    IGlobeCalc gc = GlobeCalc.Instance (Curve.Loxodromic);
			Angle a = gc.Course(_Center, pos);
			 EBLAngle = (_Canvas.EBLRef == EBLReferenceEnum.Double) ? (a.InDeg - _Canvas.VesselHeading.InDeg) : a.InDeg;
		}
		
		public void Move(GlobePoint pos)
		{
		    IGlobeCalc gc = GlobeCalc.Instance (Curve.Loxodromic);
            Angle a = gc.Course(_Center, pos);
			EBLAngle = (_Canvas.EBLRef == EBLReferenceEnum.Double) ? (a.InDeg - _Canvas.VesselHeading.InDeg) : a.InDeg;
		}

        /// <summary>
        /// True bearing of the line, used by Draw and by the intersection in VRMEBLSymbol.
        /// </summary>
        public Angle GetAngle()
        {
            Angle a = Angle.Deg(EBLAngle);
            if (_Canvas.EBLRef == EBLReferenceEnum.Double)
                a += _Canvas.VesselHeading;
            return a;
        }

		/// <summary>
		/// The line length is the screen diagonal in pixels converted to meters, so from any center
		/// on screen it reaches past every edge; 800 × 600 gives 1000 px. The context must be a
		/// RadarGlobeContext for the casts.
		/// </summary>
		public void Draw(IGlobeContext g)
		{
			if (!On)
				return;
			IGraphicsSettings sv = g.Save();
			Size s = ((RadarGlobeContext) g).Size;
			double mdist = Math.Sqrt(Math.Pow(s.Width,2) + Math.Pow(s.Height,2));
			g.Pen = _Select ? g.GetSharedPen (8) : (Number == 1 ? g.GetSharedPen (29) : g.GetSharedPen (30));
			g.Brush = _Select ? g.GetSharedBrush (8) : g.GetSharedBrush (6);
			Angle a = GetAngle();
			g.DrawLine(_Center, a, Distance.Meters(mdist * ((RadarGlobeContext)g).MetersPerPixel));
			g.Restore(sv);
		}
		
		public bool Selected
		{
			set { _Select = value;}
			get { return _Select;}
		}
		
		public bool On
		{
			get 
            {
                if (_Number == 1)
				    return _Canvas.EBLVRM1On;
                return _Canvas.EBLVRM2On;
			}

            set{}
		}
	} 
	
	public enum VRMEBLSelectionEnum { VRN, EBL, None, Intersection, UnDefined }
	
	/// <summary>
	/// One VRM and one EBL of the same slot acting as one symbol. Contains records which part was
	/// hit in _SelectionEnum, and Move reads it later, so Contains must run before Move.
	/// </summary>
	public class VRMEBLSymbol : IShape, ISymbolSelect, ISymbolOnOff, IInfoDisplay
	{
		private RadarCanvas _Canvas = null;
		private int _Number;
		private EBLSymbol _EBL = null;
		private VRMSymbol _VRM = null;
		private InfoSymbol _Info = null;
	    /// <summary>
	    /// When set, both centers sit at _OffsetDistance and _OffsetAngle from the vessel instead
	    /// of on it.
	    /// </summary>
	    bool _IsOffset;
	    Distance _OffsetDistance = new Distance();
	    Angle _OffsetAngle = new Angle();
        VRMEBLSelectionEnum _SelectionEnum = VRMEBLSelectionEnum.None;

        public VRMEBLSelectionEnum SelectionEnum
        {
            get { return _SelectionEnum; }
        }

        public EBLReferenceEnum EBLRef
        {
            get { return _EBL.EBLRef; }
        }
		
        public bool IsDataShowed
        {
            get
            {
                if (_Number == 1)
                    return _Canvas.EBLVRM1DetailsOn;
                return _Canvas.EBLVRM2DetailsOn;
            }
        }

        public bool IsOffset
        {
            get { return _IsOffset; }
        }

		/// <summary>
		/// Stores where the offset point lies from the vessel. With the Double reference the angle
		/// is kept relative to the heading, so the offset center turns with the vessel. Ignored
		/// while the symbol is off.
		/// </summary>
		public void SetOffset(GlobePoint offset)
		{
            if (!On)
                return;
			_IsOffset = true;

			IGlobeCalc gc = GlobeCalc.Instance (Curve.Loxodromic);
            Distance d = gc.Length(_Canvas.VesselPosition, offset);
		    _OffsetDistance = d;
            Angle a = gc.Course(_Canvas.VesselPosition, offset);

			_OffsetAngle = (_Canvas.EBLRef == EBLReferenceEnum.Double) ? (a - _Canvas.VesselHeading) : a;

		}
		
		public void ClearOffset()
		{
			_IsOffset = false;
		}

		/// <summary>
		/// Keeps both children on the same canvas slot as this symbol.
		/// </summary>
		public int Number
		{
            set
            {
                _Number = value;
                _EBL.Number = value;
                _VRM.Number = value;
            }
            get { return _EBL.Number; }
		}
		
		public double EBLAngle
		{
			set { _EBL.EBLAngle = value; }
			get { return _EBL.EBLAngle; }
		}
		
		public bool ClockWise
		{
			set { _EBL.ClockWise = value; }
			get { return _EBL.ClockWise; }
		}
		
		public double Distance
		{
			set { _VRM.Distance = value; }
			get { return _VRM.Distance;}
		}

		/// <summary>
		/// Reads the VRM center but writes both, so the circle and the line share one origin.
		/// </summary>
		public GlobePoint Center
		{
            get { return _VRM.Center; }
            set
            {
                _VRM.Center = value;
                _EBL.Center = value;
            }
		}
		
		/// <summary>
		/// Called by Draw with the vessel position each frame. Without an offset both centers
		/// follow the vessel. With one, they are placed by traveling from it along the stored
		/// angle, with the heading added back for the Double reference.
		/// </summary>
		public void PositionChanged(GlobePoint pos)
		{
            if (!On)
                return;
			if (!_IsOffset)
			{
				_EBL.Center = pos;
				_VRM.Center = pos;
			}
			else
			{
				Angle a = (_Canvas.EBLRef == EBLReferenceEnum.Double) ? (_OffsetAngle + _Canvas.VesselHeading) : _OffsetAngle;
				IGlobeCalc gc = GlobeCalc.Instance (Curve.Loxodromic);
				GlobePoint target = gc.Travel(pos, a , _OffsetDistance);
				_EBL.Center = target;
				_VRM.Center = target;
			}
		}

		/// <summary>
		/// Moves by a twentieth of the ring radius, relative to the canvas Azimuth so arrows follow
		/// screen directions. The target is kept as the new offset only if it lands inside the
		/// client rectangle.
		/// </summary>
		public void CenterMove(MoveEnum direction)
		{
            if (!On)
                return;
			_IsOffset = true;
			IGlobeCalc gc = GlobeCalc.Instance (Curve.Loxodromic);
			GlobePoint target = Center;
			Angle h = _Canvas.Azimuth;
			double bearing = h.InDeg;
			switch (direction)
			{
				case MoveEnum.Left:
					target = gc.Travel(Center, Angle.Deg(bearing + 270) , Geo.Distance.Meters(Distance/20));
					break;
				case MoveEnum.Right:
					target = gc.Travel(Center, Angle.Deg(bearing + 90) , Geo.Distance.Meters(Distance/20));
					break;
				case MoveEnum.Up:
					target = gc.Travel(Center, Angle.Deg(bearing) , Geo.Distance.Meters(Distance/20));
					break;
				case MoveEnum.Down:
					target = gc.Travel(Center, Angle.Deg(bearing + 180) , Geo.Distance.Meters(Distance/20));
					break;
			}
			Point pos = _Canvas.GetContext().ToDev(target);
			if (_Canvas.ClientRectangle.Contains(pos))
			{
				SetOffset(target);
			}
			
		}

        /// <summary>
        /// The ring is reset when it no longer fits the new range or is under a tenth of it. With
        /// range 3000 m, a 5000 m ring goes to 1000 m for slot 1. An offset center farther than
        /// half the range has its offset distance cut to half the range.
        /// </summary>
        public void RangeChanged(double range)
        {
            if (range < _VRM.Distance || _VRM.Distance < range / 10)
            {
                _VRM.SetMaxRange();
            }
			if (_IsOffset)
			{
				IGlobeCalc gc = GlobeCalc.Instance(Curve.Loxodromic);
				double dist = gc.Length(_Canvas.VesselPosition, _VRM.Center).InMeters;
				if (dist > range / 2)
				{
					_OffsetDistance.InMeters = range/2;
				}

			}
        }
        
		/// <summary>
		/// Offset state is restored from this slot's canvas fields. The info box starts at
		/// GlobePoint.Zero because Draw places it at the intersection.
		/// </summary>
		public VRMEBLSymbol(int number, RadarCanvas canvas)
		{
			_Canvas = canvas;
			_Number = number;
			_EBL = new EBLSymbol(number, _Canvas);
			_VRM = new VRMSymbol(number, _Canvas);
            _Info = new InfoSymbol(GlobePoint.Zero, string.Empty, _Canvas);

			_IsOffset = number == 1 ? _Canvas.EBLVRM1OffsetEnabled : _Canvas.EBLVRM2OffsetEnabled;
            _OffsetDistance.InMeters = number == 1 ? _Canvas.EBLVRM1OffsetDistanceInM : _Canvas.EBLVRM2OffsetDistanceInM;
            _OffsetAngle.InDeg = number == 1 ? _Canvas.EBLVRM1OffsetAngleInDeg : _Canvas.EBLVRM2OffsetAngleInDeg; 

            _EBL.On = _VRM.On = _Number == 1 ? _Canvas.EBLVRM1On : _Canvas.EBLVRM2On;

		}
		
		/// <summary>
		/// Drops the children; members that use them will fail afterwards, so this must be the last
		/// call.
		/// </summary>
		public void OnRemove()
		{
            _EBL = null;
            _VRM = null;
		    _Info = null;
		}

		/// <summary>
		/// Checks in order: the intersection within 20 px, then the line, then the ring. A point
		/// near the crossing therefore picks both parts.
		/// </summary>
		public bool Contains(IGlobeContext g, GlobePoint p)
		{
			if (!On)
				return false;

			GlobePoint i = GetIntersection();
	        Point pos = g.ToDev (p);
			if (_Canvas.InCircle(i, 20, pos))
			{
				_SelectionEnum = VRMEBLSelectionEnum.Intersection;
				return true;
			}
			
			if (_EBL.Contains(g, p))
			{
				_SelectionEnum = VRMEBLSelectionEnum.EBL;
				return true;
			}
			
			if (_VRM.Contains(g, p))
			{
				_SelectionEnum = VRMEBLSelectionEnum.VRN;
				return true;
			}

			_SelectionEnum = VRMEBLSelectionEnum.None;
			return false;
		}
		
		public string Label
	    {
            set
            {}
			get
			{
				StringBuilder sb = new StringBuilder (string.Empty);
				sb.AppendFormat("{0}{1}", _VRM.Label, Environment.NewLine);
				sb.AppendFormat("{0}{1}", _EBL.Label, Environment.NewLine);
				return sb.ToString();
			}
		}

		/// <summary>
		/// Acts on the last Contains result: None and UnDefined do nothing, and Intersection moves
		/// both parts so the crossing follows the pointer.
		/// </summary>
		public void Move(GlobePoint pos)
		{
            if (!On)
                return;
			switch (_SelectionEnum)
			{
				case VRMEBLSelectionEnum.EBL: _EBL.Move(pos); break;
				case VRMEBLSelectionEnum.VRN: _VRM.Move(pos); break;
                case VRMEBLSelectionEnum.Intersection:				
                    _EBL.Move(pos); 
				    _VRM.Move(pos); 
                    break;
			}
		}

        /// <summary>
        /// Without an offset the line is first put back on the vessel, so the bearing is measured
        /// from the current vessel position.
        /// </summary>
        public void MoveEBL(GlobePoint pos)
        {
            if (!On)
                return;
            if (!_IsOffset)
                _EBL.Center = _Canvas.VesselPosition;

            _EBL.Move(pos);
        }


        public void MoveVRM(GlobePoint pos)
        {
            if (!On)
                return;
            if (!_IsOffset)
                _VRM.Center = _Canvas.VesselPosition;
            _VRM.Move(pos);
        }

	    /// <summary>
	    /// Unlike the GlobePoint overload, this does not re-anchor the ring on the vessel.
	    /// </summary>
	    public void MoveVRM(Point pos)
		{
            if (!On)
                return;
			_VRM.Move(pos);
		}

		/// <summary>
		/// Travels from the EBL center along its true bearing by the ring radius; correct only
		/// while both centers are equal, which Center and PositionChanged keep.
		/// </summary>
		private GlobePoint GetIntersection()
		{
			IGlobeCalc gc = GlobeCalc.Instance (Curve.Loxodromic);
            Angle a = _EBL.GetAngle();
			return gc.Travel(_EBL.Center, a, Geo.Distance.Meters(_VRM.Distance));
		}


		/// <summary>
		/// PositionChanged runs first so both parts are drawn around the current vessel position or
		/// offset.
		/// </summary>
		public void Draw(IGlobeContext g)
		{
            if (!On)
                return;

            PositionChanged(_Canvas.VesselPosition);
            
            _EBL.Draw(g);
            _VRM.Draw(g);

			IGraphicsSettings sv = g.Save();
			g.Pen = g.GetSharedPen (26);
			g.Brush = null;

			GlobePoint i = GetIntersection();
			g.DrawCross(i, 8, false);
			g.DrawCircle(i, 8);

			g.Pen = g.GetSharedPen (16);
			g.Brush = g.GetSharedBrush (16);

			if (this.IsDataShowed)
			{
				_Info.Label = this.Label;
				_Info.Pos = i;
				_Info.Draw(g);
			}
	
			g.Restore(sv);
		}
		
		/// <summary>
		/// The getter reports only the EBL's state; the setter keeps all three parts in step.
		/// </summary>
		public bool Selected
		{
			set
			{
				_EBL.Selected = value;
				_VRM.Selected = value;
				_Info.Selected = value;
			}
			get{ return _EBL.Selected; }
		}
		
		public bool On
		{
			get 
			{
                if (_Number == 1)
				    return _Canvas.EBLVRM1On;

                return _Canvas.EBLVRM2On;
			} 

			// Switching on writes the slot flag and resets the ring if the crossing is off the
			// canvas or the ring is under a tenth of the range, so a switched-on pair starts
			// visible.
			set
            {
                
                if (_Number == 1)
                    _Canvas.EBLVRM1On = value;
                else
                    _Canvas.EBLVRM2On = value;
                if (value)
                {
                    GlobePoint p = GetIntersection();
                    if (!_Canvas.Contains(p) || _VRM.Distance < _Canvas.Range / 10)
                    {
                        _VRM.ResetDistance();
                    }
                }
            }
		}

		public bool Border
		{
			get { return _Info.Border; }
			set { _Info.Border = value; }
		}

		public bool FillOn
		{
			set { _Info.FillOn = value;}
			get { return _Info.FillOn; }
		}

		public bool RoundCorner
		{
			set { _Info.RoundCorner = value; }
			get { return _Info.RoundCorner; }
		}
		
		public Font	Font
		{
			get { return _Info.Font;}
			set { _Info.Font = value; }
		}
	}
}
