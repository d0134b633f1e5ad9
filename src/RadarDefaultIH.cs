/*
 * Routes mouse input on the radar canvas to radar shapes and to the pane's RadarController.
 * MouseDown checks that the radar is active, hit-tests the cursor, classifies each hit with
 * ShapeSearch, and records the result in _SelectedShape and MovingShape. ShapeMove then drags
 * MovingShape. MouseUp uses _SelectedShape to push the edited values out (VRM/EBL, danger zone
 * radius, target selection) before resetting both. RadarGZIH adds guard-zone handling on top: it
 * claims clicks on guard zones itself, blocks dragging while two zones intersect, and on release
 * either separates the zones or sends the moved zone's geometry to the radar handler.
 */
using System;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.UICanvas.InteractionHandlers;
using static Torrimex.Obdatra.UICanvas.Layer;
using Torrimex.Toolkit.ExceptionManagement;

namespace Torrimex.Obdatra.Applications.Radar
{
    /// <summary>
    /// Default interaction handler for the radar canvas.
    /// </summary>
    public class RadarDefaultIH : ShapeInteractionHandler
    {
        /// <summary>
        /// The radar canvas this handler works on.
        /// </summary>
        protected RadarCanvas _RadarCanvas;

        /// <summary>
        /// Classification of the shape grabbed by the last MouseDown. MouseUp switches on it and
        /// then resets it to None, so a value lasts for only one press-release pair.
        /// </summary>
        private RadarShapeEnum _SelectedShape = RadarShapeEnum.None;

        public RadarDefaultIH()
            : base()
        {
        }

        /// <summary>
        /// Gets the current target shape.
        /// </summary>
        /// <returns>TargetSymbol symbol</returns>
        protected TargetSymbol GetCurrentTargetShape()
        {
            // Stays 0 when there is no radar canvas or when reading CurrentTargetID throws. The
            // catch swallows the error and the search below still runs with id 0.
            int id = 0;
            try
            {
                if (_RadarCanvas != null)
                {
                    id = _RadarCanvas.CurrentTargetID;
                }
            }
            catch
            { }

            // Searches only the Target layer for a TargetSymbol whose identity equals the id as a
            // string. The as-cast yields null when nothing is found.
            IShape shape = Canvas.GetLayer(RadarLayerEnum.Target.ToString()).FindFirst(new SearchBySymbolIdentity(id.ToString(), typeof(TargetSymbol)));
            return (shape as TargetSymbol);
        }

        /// <summary>
        /// Sets the position marker.
        /// </summary>
        protected void SetPositionMarker()
        {
            // Both marker helpers do nothing when Initialize found a canvas that is not a
            // RadarCanvas.
            if (_RadarCanvas != null)
            {
                _RadarCanvas.SetPositionMarker();
            }
        }

        /// <summary>
        /// Clears the position marker.
        /// </summary>
        protected void ClearPositionMarker()
        {
            if (_RadarCanvas != null)
            {
                _RadarCanvas.ClearPositionMarker();
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected override void Initialize()
        {
            // Null when the hosting canvas is not a RadarCanvas; every use of _RadarCanvas in this
            // handler checks for that.
            _RadarCanvas = base.Canvas as RadarCanvas;
        }


        /// <summary>
        /// Gets the type name.
        /// </summary>
        public string TypeName
        {
            get { return "RadarDefaultIH"; }
        }

        /// <summary>
        /// Moves the shape.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="newPosition">The new position.</param>
        public override void ShapeMove(IShape shape, GlobePoint newPosition)
        {
            // Moves MovingShape, the shape captured by MouseDown, and ignores the shape argument.
            // Drags therefore only make sense between a press that set MovingShape and the
            // matching release.
            this.MovingShape.Move(newPosition);
            this.Canvas.Redraw();
        }

        /// <summary>
        /// Mouses the down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="ev">The ev.</param>
        /// <param name="sticky">if set to <c>true</c> [sticky].</param>
        /// <returns>System.Boolean</returns>
        public override bool MouseDown(object sender, MouseEventArgs ev, ref bool sticky)
        {
            // Reset before the status check, so a rejected press leaves behind no sticky cursor,
            // marker or selection from an earlier press.
            sticky = false;
            ClearPositionMarker();
            _SelectedShape = RadarShapeEnum.None;
            if (SharedModuleManager.RadarHandler.Status != EventMediatorPublishableEvents.RadarStatusEnum.Active)
            {
                //No radar reception - inhibit user interaction hence cursor will not be changed
                return false;
            }
            PaneBaseControl controlForm = Canvas.PaneBaseForm as PaneBaseControl;
            // Null when the pane is not a PaneBaseControl or its controller is not a
            // RadarController; each controller call below checks for that.
            RadarController controller = (controlForm != null ? controlForm.Controller as RadarController : null);
            // The marker is placed first and cleared again as soon as any radar shape is hit, so
            // it only stays for clicks on empty space.
            SetPositionMarker();

            // Hit-tests at the cursor position. The first shape that ShapeSearch classifies as
            // something other than None decides the outcome and returns from the method.
            System.Collections.IList shapes = Canvas.Find(CursorPosition());
            if (shapes != null && shapes.Count > 0)
            {
                ShapeSearch search = new ShapeSearch();
                foreach (IShape shape in shapes)
                {
                    // Overwritten for every hit, so after the loop it holds the classification of
                    // the last shape examined.
                    _SelectedShape = search.Match(shape);
                    if (_SelectedShape != RadarShapeEnum.None)
                    {
                        if (_SelectedShape == RadarShapeEnum.Target)
                        {
                            ClearPositionMarker();

                            TargetSymbol target = shape as TargetSymbol;
                            if (target == null)
                            {
                                // A Target match that is not a TargetSymbol is skipped and the
                                // next hit is tried.
                                continue;
                            }
                            sticky = false;
                            //Assigns the current target ID held internally in the canvas for 
                            //other methods to use i.e. Updating the target info etc..
                            if (_RadarCanvas != null)
                            {
                                TargetSymbol currentShape = GetCurrentTargetShape();
                                // Read before CurrentTargetID changes, so the details flag carries
                                // over from the previous target. If target 5 is showing details,
                                // clicking target 7 opens 7 with details shown.
                                bool showDetails = (currentShape != null ? currentShape.ShowDetails : false);
                                DisableTargetDetails disable = new DisableTargetDetails();
                                disable.CurrentTargetID = target.ID;
                                // Execute is handed over as a predicate that is true for every
                                // target except the clicked one.
                                _RadarCanvas.DisableDetailsOnTargetsShapes(disable.Execute);

                                // Set only after showDetails was read from the previous current
                                // target; setting it earlier would make the new target copy its
                                // own flag.
                                _RadarCanvas.CurrentTargetID = target.ID;

                                target.Selected = true;
                                target.ShowCPA = _RadarCanvas.ShowCPA;
                                target.ShowDetails = showDetails;
                            }
                            //Invokes the save and reload feature in the controller to
                            //show the context panel
                            if (controller != null)
                            {
                                controller.GoToMARPAContextPanel(target.ID, target.ShowDetails, target.ShowCPA);
                            }
                            // Returning here keeps sticky false for targets and leaves MovingShape
                            // untouched, so a target gets selected but is not dragged by this
                            // handler.
                            return true;
                        }
                        else
                        {
                            ClearPositionMarker();
                            if (shape is ISymbolSelect)
                            {
                                ((ISymbolSelect)shape).Selected = true;

                                // Sticky becomes true only when the cursor manager lacks the
                                // DragLock feature and the shape reports itself draggable;
                                // otherwise it keeps the false set at the start.
                                if (CursorManager.Instance.MissingFeature(CursorFeature.DragLock))
                                {
                                    // Only mark the cursor as sticky if it's lacking the 'drag fix' feature
                                    if (shape is IDraggable && ((IDraggable)shape).IsDraggable)
                                    {
                                        sticky = true;
                                    }
                                }
                            }
                            // Recording the shape here is what lets ShapeMove drag it and MouseUp
                            // finish the edit.
                            this.MovingShape = shape;
                            this.Canvas.Redraw();
                            if (controller != null)
                            {
                                controller.ReturnFromContext();
                            }

                            return true;
                        }
                    }
                }
            }

            // The general context panel opens only when there were no hits, or the last examined
            // hit classified as None.
            if (_SelectedShape == RadarShapeEnum.None && controller != null)
            {
                controller.GoToContextPanel();
            }

            this.Canvas.Redraw();
            return true;
        }

        /// <summary>
        /// Mouses the up.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="ev">The ev.</param>
        /// <returns>System.Boolean</returns>
        public override bool MouseUp(object sender, MouseEventArgs ev)
        {
            // While the radar is not active, a release skips the value updates but still reaches
            // the reset below.
            if (SharedModuleManager.RadarHandler.Status==EventMediatorPublishableEvents.RadarStatusEnum.Active)
            {
                PaneBaseControl controlForm = Canvas.PaneBaseForm as PaneBaseControl;
                RadarController controller = (controlForm != null ? controlForm.Controller as RadarController : null);

                switch (_SelectedShape)
                {
                    case RadarShapeEnum.VRM:
                    case RadarShapeEnum.EBL:
                        VRMEBLListSymbol list = MovingShape as VRMEBLListSymbol;
                        if (list != null)
                        {
                            list.Selected = false;
                            if (controller != null)
                            {
                                // The EBL angle is normalized with To360 before being handed to
                                // the controller in degrees.
                                Angle angle = Angle.Deg(list.EBLAngle);
                                angle.To360();
                                double angleInDeg = angle.InDeg;
                                double distanceInM = list.Distance;
                                // Passes the list's current item, the data-display flag, the
                                // angle, the distance and the EBL reference, so the controller can
                                // store the edited VRM/EBL.
                                controller.UpdateVRMEBL(list.Current, true, list.IsDataShowed, angleInDeg, distanceInM, list.EBLRef);
                            }
                        }
                        break;
                    case RadarShapeEnum.DangerZone:
                        SafeZoneSymbol symbol = MovingShape as SafeZoneSymbol;
                        if (symbol != null)
                        {
                            symbol.Selected = false;
                            // The dragged safe-zone radius is written to
                            // RadarTargetHandler.DangerZoneInM.
                            SharedModuleManager.RadarTargetHandler.DangerZoneInM = symbol.Radius;
                        }
                        break;
                    case RadarShapeEnum.Target:
                        // Looks the target up again by CurrentTargetID because a target click
                        // never sets MovingShape.
                        TargetSymbol target = this.GetCurrentTargetShape();
                        if (target != null)
                        {
                            target.Selected = false;
                        }
                        break;
                }
            }
            // This reset runs on every release, whatever the radar status, so the next press
            // starts clean.
            _SelectedShape = RadarShapeEnum.None;
            // Only a press that captured a shape needs deselecting and a redraw.
            if (this.MovingShape != null)
            {
                if (this.MovingShape is ISymbolSelect)
                {
                    ((ISymbolSelect)this.MovingShape).Selected = false;
                }
                this.MovingShape = null;
                this.Canvas.Redraw();
            }
            return true;
        }

        /// <summary>
        /// Holds the clicked target's ID so that Execute can serve as a per-target predicate.
        /// </summary>
        internal class DisableTargetDetails
        {
            private int _CurrentTargetID;

            public int CurrentTargetID
            {
                get { return this._CurrentTargetID; }
                set { this._CurrentTargetID = value; }
            }

            public bool Execute(TargetSymbol current)
            {
                // With 7 stored, target 5 gives true and target 7 gives false.
                return current.ID != _CurrentTargetID;
            }
        }
    }

    /// <summary>
    /// This class restricts Guard zone to be movable on east west north and south overlapped position etc.. 
    /// This has the same IH at present but kept separately for futher different IH on these guard zones.
    /// </summary>
    public class RadarGZIH : RadarDefaultIH
    {
        /// <summary>
        /// Set on MouseDown from the hit guard-zone list. While true, ShapeMove ignores drags and
        /// MouseUp separates the overlapping zones instead of sending a moved zone.
        /// </summary>
        private bool _Intersected;

        public RadarGZIH() : base() { }

        /// <summary>
        /// Moves the shape.
        /// </summary>
        /// <param name="shapeMoving">The shape moving.</param>
        /// <param name="newPosition">The new position.</param>
        public override void ShapeMove(IShape shapeMoving, GlobePoint newPosition)
        {
            // Intersecting zones cannot be dragged; the press only marks them for separation on
            // release.
            if (this._Intersected)
            {
                return;
            }
            base.ShapeMove(shapeMoving, newPosition);
        }

        /// <summary>
        /// Mouses down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="ev">The ev.</param>
        /// <param name="sticky">if set to <c>true</c> [sticky].</param>
        /// <returns>System.Boolean</returns>
        public override bool MouseDown(object sender, MouseEventArgs ev, ref bool sticky)
        {
            // Guard zones are hit-tested before the base class sees the click, so a press on a
            // guard zone never reaches target or VRM/EBL handling.
            GuardZoneListSymbol symbol = Canvas.GetLayer(RadarLayerEnum.GuardZones.ToString()).FindFirst(Canvas.GetContext(), CursorPosition()) as GuardZoneListSymbol;
            if (symbol != null)
            {
                // Unlike the base class, sticky here depends only on the DragLock feature, not on
                // whether the shape is draggable.
                sticky = CursorManager.Instance.MissingFeature(CursorFeature.DragLock);
                _Intersected = symbol.IsIntersected;
                if (! _Intersected)
                {
                    // Only the zone the list reports as current is selected and becomes
                    // MovingShape.
                    GuardZoneSymbol gzsym = symbol.GetCurrentGuardZoneSymbol();
                    if (gzsym != null)
                    {
                        gzsym.Selected = true;
                        this.MovingShape = gzsym;
                    }
                }
                ClearPositionMarker();
                this.Canvas.Redraw();
                return true;
            }
            // Cleared so that an intersection from an earlier press cannot block ShapeMove for
            // shapes handled by the base class.
            _Intersected = false;
            return base.MouseDown(sender, ev, ref sticky);
        }

        /// <summary>
        /// Mouses the up.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="ev">The ev.</param>
        /// <returns>System.Boolean</returns>
        public override bool MouseUp(object sender, MouseEventArgs ev)
        {
            try
            {
                if (_Intersected)
                {
                    GlobePoint position = CursorPosition();
                    // The list is searched again at the release position. If the cursor has left
                    // it, this path is skipped and the method falls through to the normal release
                    // handling.
                    GuardZoneListSymbol list = Canvas.GetLayer(RadarLayerEnum.GuardZones.ToString()).FindFirst(Canvas.GetContext(), position) as GuardZoneListSymbol;
                    if (list != null)
                    {
                        // Index 0 is treated as the primary zone and index 1 as the secondary. The
                        // code below either trims the secondary's sector or moves one zone's
                        // depth.
                        RadarGuardZone primaryGZ = list.GetGuardZone(0);
                        RadarGuardZone secondaryGZ = list.GetGuardZone(1);
                        // Each sector is reduced to an end angle and a start angle: end is the
                        // bearing plus half the width, and start is end minus the width. For
                        // example, bearing 0 and width 40 give end 20 and start -20.
                        Angle primaryEndAngle = Angle.Deg(primaryGZ.Bearing + primaryGZ.Width/2);
                        primaryEndAngle.To180();
                        Angle secondaryEndAngle = Angle.Deg(secondaryGZ.Bearing + secondaryGZ.Width/2);
                        secondaryEndAngle.To180();
                        Angle primaryStartAngle = primaryEndAngle;
                        primaryStartAngle.InDeg -= primaryGZ.Width;
                        primaryStartAngle.To180();
                        Angle secondaryStartAngle = secondaryEndAngle;
                        secondaryStartAngle.InDeg -= secondaryGZ.Width;
                        secondaryStartAngle.To180();
                        bool fixIntersection = false;
                        bool placeIntoRange = false;

                        // Secondary guard zone overlaps start of primary
                        if (secondaryEndAngle.InDeg < primaryEndAngle.InDeg &&
                            secondaryStartAngle.InDeg < primaryStartAngle.InDeg &&
                            secondaryEndAngle.InDeg > primaryStartAngle.InDeg)
                        {
                            secondaryEndAngle.InDeg = primaryStartAngle.InDeg;
                            fixIntersection = true;
                        }

                        // Secondary guard zone overlaps end of primary
                        if (!fixIntersection && 
                            secondaryStartAngle.InDeg > primaryStartAngle.InDeg &&
                            secondaryEndAngle.InDeg > primaryEndAngle.InDeg &&
                            secondaryStartAngle.InDeg < primaryEndAngle.InDeg)
                        {
                            // Example: the primary runs from -20 to 20, and a secondary with
                            // bearing 30 and width 40 runs from 10 to 50. Since 10 lies inside the
                            // primary, the secondary's start moves to 20, and the later fix gives
                            // it width 30 and bearing 35.
                            secondaryStartAngle.InDeg = primaryEndAngle.InDeg;
                            fixIntersection = true;
                        }

                        // Secondary guard zone overlaps mid and start of primary
                        if (!fixIntersection && 
                            secondaryEndAngle.InDeg < primaryEndAngle.InDeg &&
                            secondaryStartAngle.InDeg > primaryStartAngle.InDeg)
                        {
                            // Adjust depth to not be overlapping when this happens
                            // select narrower or thinner
                            double inner = secondaryGZ.Inner;
                            double outer = secondaryGZ.Outer;
                            // The branches choose the secondary's new inner and outer values. If
                            // it straddles the primary's outer edge, it is pushed beyond that
                            // edge. If it straddles the primary's inner edge, it is cut off below
                            // that edge. If it lies wholly inside, it gets a fixed band starting
                            // at its own inner value. If it encloses the primary, it keeps
                            // whichever leftover side is larger.
                            if (secondaryGZ.Inner >= primaryGZ.Inner &&
                                secondaryGZ.Inner <= primaryGZ.Outer &&
                                secondaryGZ.Outer >= primaryGZ.Outer)
                            {
                                inner = primaryGZ.Outer;
                                outer = secondaryGZ.Outer;
                            }
                            else if(secondaryGZ.Outer >= primaryGZ.Inner &&
                                secondaryGZ.Outer <= primaryGZ.Outer &&
                                secondaryGZ.Inner <= primaryGZ.Inner)
                            {
                                inner = secondaryGZ.Inner;
                                outer = primaryGZ.Inner;
                            }
                            else if (secondaryGZ.Outer <= primaryGZ.Outer &&
                                secondaryGZ.Inner >= primaryGZ.Inner)
                            {
                                inner = secondaryGZ.Inner;
                                outer = inner + 2;  // just give it 2 miles to stop FPGA freaking out !
                            }
                            else if (secondaryGZ.Outer >= primaryGZ.Outer &&
                                secondaryGZ.Inner <= primaryGZ.Inner)
                            {
                                // Example: primary 2 to 6 and secondary 1 to 10. The 4 beyond the
                                // primary's outer edge exceeds the 1 below its inner edge, so the
                                // secondary becomes 6 to 10.
                                if(secondaryGZ.Outer - primaryGZ.Outer > primaryGZ.Inner - secondaryGZ.Inner)
                                {
                                    inner = primaryGZ.Outer;
                                    outer = secondaryGZ.Outer;
                                }
                                else
                                {
                                    inner = secondaryGZ.Inner;
                                    outer = primaryGZ.Inner;
                                }
                            }

                            // Just adjust depth of guard zones
                            SharedModuleManager.RadarHandler.SetGuardZone(
                                (byte)(1),
                                Convert.ToByte(secondaryGZ.NorthRelative),
                                Convert.ToInt32(inner),
                                Convert.ToInt32(outer),
                                Convert.ToInt16(secondaryGZ.Bearing * 10.0),
                                Convert.ToInt16(secondaryGZ.Width * 10.0));
                            // Marks that a depth change was sent, so the mirrored test below
                            // cannot also change the primary.
                            placeIntoRange = true;
                        }

                        // Mirror of the case above for when the secondary's sector covers the
                        // primary's. Here the primary (zone 0) has its depth moved clear of the
                        // secondary, using the same four rules.
                        if (!placeIntoRange && 
                            secondaryEndAngle.InDeg > primaryEndAngle.InDeg &&
                            secondaryStartAngle.InDeg < primaryStartAngle.InDeg)
                        {
                            // Adjust depth to not be overlapping when this happens
                            // select narrower or thinner
                            double inner = secondaryGZ.Inner;
                            double outer = secondaryGZ.Outer;

                            if (primaryGZ.Inner >= secondaryGZ.Inner &&
                                primaryGZ.Inner <= secondaryGZ.Outer &&
                                primaryGZ.Outer >= secondaryGZ.Outer)
                            {
                                inner = secondaryGZ.Outer;
                                outer = primaryGZ.Outer;
                            }
                            else if (primaryGZ.Outer >= secondaryGZ.Inner &&
                                primaryGZ.Outer <= secondaryGZ.Outer &&
                                primaryGZ.Inner <= secondaryGZ.Inner)
                            {
                                inner = primaryGZ.Inner;
                                outer = secondaryGZ.Inner;
                            }
                            else if (primaryGZ.Outer <= secondaryGZ.Outer &&
                                primaryGZ.Inner >= secondaryGZ.Inner)
                            {
                                inner = primaryGZ.Inner;
                                outer = inner + 2;  // just give it 2 miles to stop FPGA freaking out !
                            }
                            else if (primaryGZ.Outer >= secondaryGZ.Outer &&
                                primaryGZ.Inner <= secondaryGZ.Inner)
                            {
                                if (primaryGZ.Outer - secondaryGZ.Outer > secondaryGZ.Inner - primaryGZ.Inner)
                                {
                                    inner = secondaryGZ.Outer;
                                    outer = primaryGZ.Outer;
                                }
                                else
                                {
                                    inner = primaryGZ.Inner;
                                    outer = secondaryGZ.Inner;
                                }
                            }

                            // Just adjust depth of guard zones
                            SharedModuleManager.RadarHandler.SetGuardZone(
                                (byte)(0),
                                Convert.ToByte(primaryGZ.NorthRelative),
                                Convert.ToInt32(inner),
                                Convert.ToInt32(outer),
                                Convert.ToInt16(primaryGZ.Bearing * 10.0),
                                Convert.ToInt16(primaryGZ.Width * 10.0));
                            placeIntoRange = true;
                        }

                        // If we need to fix overlap
                        if (fixIntersection)
                        {
                            // Adjust width  
                            short newWidth = Convert.ToInt16((secondaryEndAngle.InDeg - secondaryStartAngle.InDeg) * 10.0);

                            // Width and centre bearing are rebuilt from the trimmed start and end,
                            // and both are sent in tenths of a degree. In the example, a width of
                            // 30 becomes 300 and a centre of 35 becomes 350.
                            Angle newAngle = Angle.Deg(secondaryEndAngle.InDeg - (secondaryEndAngle.InDeg - secondaryStartAngle.InDeg)/2);
                            newAngle.To360();
                            short newBearing = Convert.ToInt16(newAngle.InDeg * 10.0);

                            // Bearing is reference position for top point.
                            SharedModuleManager.RadarHandler.SetGuardZone(
                                (byte)(1),
                                Convert.ToByte(secondaryGZ.NorthRelative),
                                Convert.ToInt32(secondaryGZ.Inner),
                                Convert.ToInt32(secondaryGZ.Outer),
                                newBearing,
                                newWidth);
                        }
                        // The intersection is cleared on the list and in this handler whichever
                        // fix was sent, so the next press starts from the new zone state.
                        list.ClearIntersection();
                        list.Selected = false;
                        _Intersected = false;
                        this.Canvas.Redraw();
                        return true;
                    }
                }

                /* Clear the selected flag of the moved guard zone, get its
                   information and pass it to the driver interface
                */

                GuardZoneSymbol current = MovingShape as GuardZoneSymbol;
                // Reached for a normal drag; when MovingShape is not a guard zone, the base
                // release handling runs instead.
                if (current != null)
                {
                    current.Selected = false;
                    current.SelectionIndicator = GuardZoneSelectionEnum.None;
                    RadarGuardZone guardZone = current.GetGuardZone();

                    int inner = Convert.ToInt32(guardZone.Inner);
                    int outer = Convert.ToInt32(guardZone.Outer);
                    Angle bearingAngle = Angle.Deg(guardZone.Bearing);
                    bearingAngle.To360();
                    // Bearing and width go out in tenths of a degree, so 12.5 degrees becomes 125.
                    // Inner and outer are rounded to integers by Convert.ToInt32.
                    short bearing = Convert.ToInt16(bearingAngle.InDeg * 10.0);
                    short width = Convert.ToInt16(guardZone.Width * 10.0);

                    // The zone's own number selects which radar guard zone is updated.
                    SharedModuleManager.RadarHandler.SetGuardZone(Convert.ToByte(guardZone.Number), Convert.ToByte(guardZone.NorthRelative), inner, outer, bearing, width);
                    this.MovingShape = null;
                    this.Canvas.Redraw();
                    return true;
                }
            }
            catch (Exception e)
            {
                // Errors are published, and the release still completes through the base class,
                // which deselects and drops MovingShape.
                ExceptionManager.Publish(e);
            }

            return base.MouseUp(sender, ev);
        }
    }
}
