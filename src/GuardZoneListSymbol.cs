/*
 * Combines two guard zones into one draggable, selectable canvas shape. Zones 0 and 1 live in
 * _List. The selection value Current, cast to byte, is the index that every edit goes to, and
 * calls that name a zone by number check it against the list size. Hit testing first checks
 * whether the point lies where both zones overlap and keeps that overlap as a region, which Draw
 * then fills over the zones. Otherwise it picks the zone under the point and makes it current.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.Quantities;
using Torrimex.Obdatra.EventMediatorPublishableEvents;


namespace Torrimex.Obdatra.Applications.Radar
{
    public class GuardZoneListSymbol : GuardZoneSymbol, IDraggable, ISymbolSelect, ISymbolOnOff
    {
        /// <summary>
        /// Set only by the canvas constructor; the parameterless constructor leaves this field,
        /// _List and the other fields at their defaults.
        /// </summary>
        Canvas _Canvas; 
        GuardZoneSelection _Current;
        /// <summary>
        /// The overlap of the two zones' device-space paths; Intersected builds it and keeps it
        /// until it is replaced or cleared, and Draw fills it only while _Intersected is also true.
        /// </summary>
        Region _IntersectionRegion;
        List<GuardZoneSymbol> _List;
        bool _Intersected;

        public void ClearIntersection()
        {
            // Clearing both fields stops Draw from filling the overlap until a later hit test
            // finds it again.
            _Intersected = false;
            _IntersectionRegion = null;            
        }

        public bool IsIntersected
        {
            get
            {
                return _Intersected;
            }
        }

        /// <summary>
        /// Checks for intersection and sets intersection rendering path
        /// </summary>
        private bool Intersected(GlobePoint p)
        {
            // The flag is reset first, so any early return, or a point outside either zone, leaves
            // it false while the previous region object stays stored.
            _Intersected = false;
            foreach (GuardZoneSymbol z in _List)
            {
                // Every zone must exist and be on; if any is off there is no overlap to test and
                // the method returns false.
                if (z == null || z.On == false)
                    return false;
            }

            // The context comes from the canvas, not from the one Contains receives, and it must
            // be a RadarGlobeContext for the paths to be built.
            RadarGlobeContext g = _Canvas.GetContext() as RadarGlobeContext;
            if (g == null)
                return false;

            // Only the first two zones are compared; with the two that the constructor adds, that
            // is the whole list.
            System.Drawing.Drawing2D.GraphicsPath p1 = _List[0].GetGuardPath(g);
            System.Drawing.Drawing2D.GraphicsPath p2 = _List[1].GetGuardPath(g);
            Point point = g.ToDev(p);

            try
            {
                // A hit needs the point to be inside both paths; the old region is disposed before
                // the new one is built as path 1 intersected with path 2.
                if (p1.IsVisible(point) && p2.IsVisible(point))
                {
                    if (_IntersectionRegion != null) _IntersectionRegion.Dispose();
                    _IntersectionRegion = new Region(p1);
                    _IntersectionRegion.Intersect(p2);
                    _Intersected = true;
                }
            }
            catch
            {
                // Any failure while testing or building the region reports no overlap, and the
                // finally block still disposes both paths.
                return false;
            }
            finally
            {
                p1.Dispose();
                p2.Dispose();
            }

            return _Intersected;
        }

        public bool Invalidate(int number)
        {
            return _List[number].Invalidate();
        }

        public override void SetBearing(bool up)
        {
            // None means no zone is being edited, so the step is ignored; SetWidth, SetInner and
            // SetOuter use the same guard.
            if (Current == GuardZoneSelection.None)
                return;

            _List[(byte)Current].SetBearing(up);
        }

        public override void SetWidth(bool up)
        {
            if (Current == GuardZoneSelection.None)
                return;

            _List[(byte)Current].SetWidth(up);
        }

        public override void SetInner(bool up)
        {
            if (Current == GuardZoneSelection.None)
                return;

            _List[(byte)Current].SetInner(up);
        }

        public override void SetOuter(bool up)
        {
            if (Current == GuardZoneSelection.None)
                return;

            _List[(byte)Current].SetOuter(up);
        }

        public GuardZoneSymbol GetGuardZoneSymbol(byte number)
        {
            // With two zones, only 0 and 1 pass this check; larger numbers return null here and
            // are ignored by the setters below.
            if (number > _List.Count - 1)
                return null;

            return _List[number];
        }

 
        public GuardZoneEnum Type
        {
            set
            {                
                _List[(byte)Current].SetType(value);               
            }
        }

        public GuardZoneSelection Current
        {
            get
            {
                return _Current;
            }
            set
            {
                _Current = value;
            }
        }                

        public override bool Selected
        {
            get
            {
                // Reading gives true if any zone is selected, but writing only reaches the zone
                // whose Number equals the current selection.
                foreach (GuardZoneSymbol z in _List)
                {
                    if (z.Selected)
                        return true;
                }

                return false;
            }
            set
            {
                foreach (GuardZoneSymbol z in _List)
                {
                    if (z.Number == (byte)Current)
                    {
                        z.Selected = value;
                        return;
                    }
                }
            }
        }

        public void SetBearing(byte number, short bearing)
        {
            if (number > _List.Count - 1)
                return;

            _List[number].SetBearing(bearing);
        }

        public void SetWidth(byte number, short width)
        {
            if (number > _List.Count - 1)
                return;

            _List[number].SetWidth(width);
        }

        public void SetRange(byte number, int inner, int outer)
        {
            if (number > _List.Count - 1)
                return;

            _List[number].SetRange(inner, outer);
        }


        public void SetGuardZone(byte number, byte on, int northRel, int inner, int outer, short bearing, short width)
        {
            if (number > _List.Count - 1)
                return;

            _List[number].SetGuardZone(northRel, on, inner, outer, bearing, width);
        }

        public RadarGuardZone GetGuardZone(int number)
        {
            if (number > _List.Count - 1)
                return null;

            return _List[number].GetGuardZone();
        }

        /// <summary>
        /// Returns the current GZ symbol or null if none is current
        /// </summary>
        public GuardZoneSymbol GetCurrentGuardZoneSymbol()
        {
            if (Current != GuardZoneSelection.None)
                return _List[(byte)Current];
            else
                return null;
        }


        bool _IsDraggable = true;

        public GuardZoneListSymbol()
        {
        }

        public GuardZoneListSymbol(Canvas canvas)
        {
            _Current = GuardZoneSelection.GZ1;            
            _Canvas = canvas;
            _List = new List<GuardZoneSymbol>();
            _List.Add(new GuardZoneSymbol(canvas, 0));
            _List.Add(new GuardZoneSymbol(canvas, 1));
        }

        public override bool Contains(Torrimex.Obdatra.Geo.IGlobeContext g, Torrimex.Obdatra.Geo.GlobePoint p)
        {
            // Order matters. A point in the overlap counts as a hit without changing Current. Next
            // the current zone is tried, and only then does the first zone that contains the point
            // become current. For example, with zone 1 current and the point inside zone 1 only,
            // zone 0 is never tested.
            if (Intersected(p))
                return true;

            if (Current != GuardZoneSelection.None && _List[(byte)Current].Contains(g, p))
                return true;

            foreach (GuardZoneSymbol z in _List)
            {
                if (z.Contains(g, p))
                {
                    Current = (GuardZoneSelection)z.Number;
                    return true;
                }
            }

            return false;
        }

        public override void Move(GlobePoint pos)
        {
            _List[(byte)Current].Move(pos);
        }

        public override void Draw(Torrimex.Obdatra.Geo.IGlobeContext g)
        {
            foreach (GuardZoneSymbol symbol in _List)
                symbol.Draw(g);

            // Draw Intersection
            IGraphicsSettings save;
            // The overlap is filled after both zones are drawn, so its brush paints over them, and
            // the graphics settings are saved and restored around it.
            if (_Intersected && _IntersectionRegion != null)
            {
                save = g.Save();
                g.Brush = g.GetSharedBrush((int)SharedBrush.GZIntersection);
                g.Graphics.FillRegion(g.Brush, _IntersectionRegion);
                g.Restore(save);
            }
        }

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
                
        #region ISymbolSelect Members

        bool ISymbolSelect.Selected
        {
            get
            {
                // The interface version indexes straight by Current, while the class's own
                // Selected setter searches the zones by Number.
                return _List[(byte)Current].Selected;
            }
            set
            {
                _List[(byte)Current].Selected = value;
            }
        }

        #endregion

        #region ISymbolOnOff Members

        /// <summary>
        /// On if any of the zones is on.
        /// </summary>
        bool ISymbolOnOff.On
        {
            get
            {
                // Reading On gives true when any zone is on; writing switches only the current
                // zone and is ignored when Current is None.
                foreach (GuardZoneSymbol z in _List)
                {
                    if (z.On == true)
                        return true;
                }

                return false;
            }

            set
            {
                if (Current == GuardZoneSelection.None)
                    return;

                _List[(byte)Current].On = value;
            }
        }

        #endregion

    }
}
