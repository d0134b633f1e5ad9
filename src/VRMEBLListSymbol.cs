/*
 * Keeps a list of VRMEBLSymbol items, starting with two numbered 1 and 2, and acts as one shape
 * for all of them. Most properties and commands go to the item at index _Current. Move and
 * Selected use _Selected instead. Both indexes are set by the Current setter and by a successful
 * Contains hit test. Each item's Number is its index plus one. Position and range changes go to
 * every item. Drawing covers only items that are on.
 */
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using System.Drawing;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.Geo;
using System;
using System.Collections.Generic;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.Applications.Radar
{
	/// <summary>
	/// Summary description for VRM/EBL ListSymbol.
	/// </summary>
	public class VRMEBLListSymbol: IShape, ISymbolSelect, ISymbolOnOff, IInfoDisplay, IDraggable
	{
		private List<VRMEBLSymbol> _List;
		/// <summary>
		/// Zero-based index of the item that properties and commands are forwarded to.
		/// </summary>
		private int _Current;
		/// <summary>
		/// Zero-based index used by Move and Selected. It is kept equal to _Current by the Current
		/// setter and by Contains.
		/// </summary>
		private int _Selected;
		private RadarCanvas _Canvas;
		
		public bool IsDataShowed
		{
			get
			{
				return _List[_Current].IsDataShowed;
			}
		}

		public bool IsOffset
		{
			get
			{
				return _List[_Current].IsOffset;
			}
		}

		public EBLReferenceEnum EBLRef
		{
			get
			{
				return _List[_Current].EBLRef;
			}
		}

		public int Current
		{
			get
			{
				return _Current;
			}
			set
			{
				// At most one item is appended, numbered value + 1, so value must not exceed
				// Count. Example: with 2 items, setting 2 adds item 3 at index 2.
				_Current = value;
				_Selected = value;
				if (_Current + 1 > _List.Count)
				{
					VRMEBLSymbol symbol = new VRMEBLSymbol(_Current + 1, _Canvas);
					_List.Add(symbol);
				}
			}
		}

		public void CenterMove(MoveEnum direction)
		{
			_List[_Current].CenterMove(direction);
		}

		public void EBLFloatingCenterChanged( GlobePoint center)
		{
			_List[_Current].SetOffset(center);	
		}

		public void EBLFloatingCenterReset()
		{
			_List[_Current].ClearOffset();	
		}

		public double EBLAngle
		{
			get
			{
				return _List[_Current].EBLAngle;
			}
			set
			{
				// The angle is stored as given when ClockWise is set, and negated otherwise, after
				// passing through Angle.Deg. Example: 30 counter-clockwise is stored as −30. The
				// getter returns the stored value as it is.
				_List[_Current].EBLAngle = _List[_Current].ClockWise ? Angle.Deg(value).InDeg : Angle.Deg(-value).InDeg;
			}
		}

		public void SetOffset(GlobePoint offset)
		{
			_List[_Current].SetOffset(offset);
		}

		public void ClearOffset()
		{
			_List[_Current].ClearOffset();
		}

		public GlobePoint Center
		{
			get
			{
				return _List[_Current].Center;
			}
			set
			{
				_List[_Current].Center = value;
			}
		}
        
        public bool ClockWise
		{
			get
			{
				return _List[_Current].ClockWise;
			}
			set
			{
				_List[_Current].ClockWise = value;
			}
		}

		public double Distance
		{
			get
			{
				return _List[_Current].Distance;
			}
			set
			{
				_List[_Current].Distance = value;
			}
		}

		public void MoveEBL(GlobePoint pos)
		{
			_List[_Current].MoveEBL(pos);
		}


        /// <summary>
        /// Here number is a zero-based list index, not the item's one-based Number.
        /// </summary>
        public void MoveEBL(GlobePoint pos, byte number)
        {
            _List[number].MoveEBL(pos);
        }

		public void MoveVRM(GlobePoint pos)
		{
			_List[_Current].MoveVRM(pos);
		}

        public void MoveVRM(GlobePoint pos, byte number)
        {
            _List[number].MoveVRM(pos);
        }

		/// <summary>
		/// Position and range updates go to every item, not only the current one.
		/// </summary>
		public void PositionChanged( GlobePoint pos)
		{
			foreach ( VRMEBLSymbol symbol in _List)
			{
				symbol.PositionChanged( pos);
			}	
		}

		public void RangeChanged( double range)
		{
			foreach ( VRMEBLSymbol symbol in _List)
			{
				symbol.RangeChanged( range);
			}	
		}
		public VRMEBLListSymbol(RadarCanvas canvas)
		{
			_Canvas = canvas;
			_List = new List<VRMEBLSymbol>();
			_Current = 0;
			VRMEBLSymbol symbol1 = new VRMEBLSymbol(1, _Canvas);
			
			bool firstOn = symbol1.On;
			_List.Add(symbol1);
			VRMEBLSymbol symbol2 = new VRMEBLSymbol(2, _Canvas);
			
			bool secondOn = symbol2.On;
			_List.Add(symbol2);
			// The current index moves to 1 only when the first item is off and the second is on.
			// Otherwise it stays 0.
			if(!firstOn)
				if(secondOn)
				{
					_Current = 1;//only usefull when user load setting file. re-assign _Current value if the _Current symbol is false
				}
		}

		#region IShape Members

		public void OnRemove()
		{
		}

		/// <summary>
		/// Starts true and is only read and written through IsDraggable.
		/// </summary>
		private bool _IsDraggable = true;

		public bool Contains(IGlobeContext g, GlobePoint p)
		{
			foreach(VRMEBLSymbol symbol in _List)
			{
				if (symbol.Contains(g, p))
				{
					// Items are tested in list order, and the first hit becomes both current and
					// selected. Its index comes from Number − 1. Items after it are not tested.
					_Selected = _Current = symbol.Number - 1;
					return true;
				}
			}

			return false;
		}

		public string Label
		{
			get
			{
				return "";
			}
			set
			{
			}
		}

		public void Move(GlobePoint pos)
		{
			// Moves the item chosen by _Selected, which can differ from _Current.
			_List[_Selected].Move(pos);
		}

		public void Draw(IGlobeContext g)
		{
			foreach (VRMEBLSymbol symbol in _List)
			{
				if (symbol.On)
				{
					symbol.Draw(g);
				}
			}
		}

		#endregion

		#region ISymbolSelect Members
		public bool Selected
		{
			get
			{
				return _List[_Selected].Selected;

			}
			set
			{
				_List[_Selected].Selected = value;
	
			}
		}

		#endregion


		#region ISymbolOnOff Members
		/// <summary>
		/// Reads true if any item is on, but setting changes only the current item. So after
		/// setting false the getter can still return true.
		/// </summary>
		public bool On
		{
			get
			{
				foreach(VRMEBLSymbol symbol in _List)
				{
					if(symbol.On)
						return true;
				}
				return false;
			}
			set
			{
				_List[_Current].On = value;
			}
		}

		#endregion

		#region ISymbol Properties

		public bool Border
		{
			get
			{
				return _List[_Current].Border;
			}
			set
			{
				_List[_Current].Border = value;
			}
		}

		public bool FillOn
		{
			get
			{
				return _List[_Current].FillOn;
			}
			set
			{
				_List[_Current].FillOn = value;
			}
		}

		public bool RoundCorner
		{
			get
			{
				return _List[_Current].RoundCorner;
			}
			set
			{
				_List[_Current].RoundCorner = value;
			}
		}

		public Font Font
		{
			get
			{
				return _List[_Current].Font;
			}
			set
			{
				_List[_Current].Font = value;
			}
		}

		#endregion

        #region IDraggable Members

        public bool IsDraggable
        {
            get
            {
                return _IsDraggable;
            }
            set
            {
                _IsDraggable = value;
            }
        }

        #endregion

    }
}
