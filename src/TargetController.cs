/*
 * Manages the radar canvas's Target and History layers, along with the per-target display flags
 * stored on TargetSymbol shapes. Construction attaches the canvas to the shared
 * RadarTargetHandler, and Dispose detaches it. SaveState hides and empties both layers.
 * RestoreState goes through CreateLayers, which creates any missing layer, re-enables Target and
 * shows History only when the canvas's ShowTargetHistory is set. The query and show/hide methods
 * each scan the Target layer's shape list under a lock on that list and match TargetSymbol shapes
 * by ID.
 */
using System;
using System.Collections.Generic;
using Torrimex.Obdatra.UICanvas;
using static Torrimex.Obdatra.UICanvas.Layer;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Toolkit.ExceptionManagement;
using System.Collections;

namespace Torrimex.Obdatra.Applications.Radar
{
    public class TargetController : RadarLayerController
    {
        /// <summary>
        /// Clears this instance.
        /// </summary>
        private void Clear()
        {
            // Both layers are disabled as well as emptied; CreateLayers turns them back on.
            TargetVisible = false;
            HistoryVisible = false;

            Layer layer = _Canvas.GetLayer(RadarLayerEnum.Target.ToString());
            if (layer != null) layer.Clear();

            layer = _Canvas.GetLayer(RadarLayerEnum.History.ToString());
            if (layer != null) layer.Clear();
        }

        #region Constructor
        /// <param name="canvas">The canvas.</param>
        public TargetController(RadarCanvas canvas)
            : base(canvas, RadarLayerEnum.Target.ToString("G"), false)
        {
            // The target handler is given this canvas when the controller is built; Dispose
            // detaches the same canvas.
            SharedModuleManager.RadarTargetHandler.AttachCanvas(this._Canvas);
        }
        #endregion Constructor

        #region IsDetailsShowed
        /// <summary>
        /// Determines whether [is details showed] [the specified id].
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>
        /// 	<c>true</c> if [is details showed] [the specified id]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsDetailsShowed(int id)
        {
            Layer layer = this._Canvas.GetLayer(RadarLayerEnum.Target.ToString());
            if(layer != null)
            {
                // The list from FindAll is locked while it is iterated. The method returns the
                // flag of the first TargetSymbol with a matching ID, or false when there is no
                // layer or no match.
                IList shapes = layer.FindAll();
                lock (shapes)
                {
                    foreach(IShape shape in shapes)
                    {
                        TargetSymbol target = shape as TargetSymbol;
                        if (target != null && target.ID == id)
                        {
                            return target.ShowDetails;
                        }
                    }
                }
            }
            return false;
        }
        #endregion

        #region IsCPAShowed
        /// <summary>
        /// Determines whether [is CPA showed] [the specified id].
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>
        /// 	<c>true</c> if [is CPA showed] [the specified id]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsCPAShowed(int id)
        {
            Layer layer = this._Canvas.GetLayer(RadarLayerEnum.Target.ToString());
            if (layer != null)
            {
                // Same lookup as IsDetailsShowed, reading ShowCPA instead.
                IList shapes = layer.FindAll();
                lock (shapes)
                {
                    foreach (IShape shape in shapes)
                    {
                        TargetSymbol target = shape as TargetSymbol;
                        if (target != null && target.ID == id)
                        {
                            return target.ShowCPA;
                        }
                    }
                }
            }
            return false;
        }
        #endregion

        #region HideDetailsForTarget
        /// <summary>
        /// Hides the details for target.
        /// </summary>
        /// <param name="id">The id.</param>
        public void HideDetailsForTarget(int id)
        {
            Layer layer = this._Canvas.GetLayer(RadarLayerEnum.Target.ToString());
            if(layer != null)
            {
                // Only matching targets change, and other targets keep their flags. The loop does
                // not stop at the first match, so every symbol with that ID is hidden.
                IList shapes = layer.FindAll();
                lock (shapes)
                {
                    foreach (IShape shape in shapes)
                    {
                        TargetSymbol target = shape as TargetSymbol;
                        if (target != null)
                        {
                            if (target.ID == id)
                            {
                                target.ShowDetails = false;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region HideCPAForTarget
        /// <summary>
        /// Hides the CPA for target.
        /// </summary>
        /// <param name="id">The id.</param>
        public void HideCPAForTarget(int id)
        {
            Layer layer = this._Canvas.GetLayer(RadarLayerEnum.Target.ToString());
            if (layer != null)
            {
                // Same scan as HideDetailsForTarget, clearing ShowCPA.
                IList shapes = layer.FindAll();
                lock (shapes)
                {
                    foreach (IShape shape in shapes)
                    {
                        TargetSymbol target = shape as TargetSymbol;
                        if (target != null)
                        {
                            if (target.ID == id)
                            {
                                target.ShowCPA = false;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region ShowDetailsForTarget
        /// <summary>
        /// Shows the details for target.
        /// </summary>
        /// <param name="id">The id.</param>
        public void ShowDetailsForTarget(int id)
        {
            Layer layer = this._Canvas.GetLayer(RadarLayerEnum.Target.ToString());
            if (layer != null)
            {
                IList shapes = layer.FindAll();
                lock (shapes)
                {
                    foreach (IShape shape in shapes)
                    {
                        TargetSymbol target = shape as TargetSymbol;
                        if (target != null)
                        {
                            // Exclusive selection: with targets 3, 5 and 8 and id 5, only 5 ends
                            // up showing details. An id that is not on the layer turns details off
                            // for every target.
                            if (target.ID != id)
                            {
                                target.ShowDetails = false;
                            }
                            else
                            {
                                target.ShowDetails = true;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region ShowCPAForCurrentTarget
        /// <summary>
        /// Shows the CPA for current target.
        /// </summary>
        /// <param name="id">The id.</param>
        public void ShowCPAForCurrentTarget(int id)
        {
            Layer layer = this._Canvas.GetLayer(RadarLayerEnum.Target.ToString());
            if (layer != null)
            {
                IList shapes = layer.FindAll();
                lock (shapes)
                {
                    foreach (IShape shape in shapes)
                    {
                        TargetSymbol target = shape as TargetSymbol;
                        if (target != null)
                        {
                            // Same exclusive rule as ShowDetailsForTarget, applied to ShowCPA.
                            if (target.ID != id)
                            {
                                target.ShowCPA = false;
                            }
                            else
                            {
                                target.ShowCPA = true;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region SaveState
        public override void SaveState()
        {
            // Saving state discards all target and history shapes rather than storing them.
            Clear();
        }
        #endregion SaveState

        #region RestoreState
        public override void RestoreState()
        {
            // Restoring only recreates or re-enables layers; the shapes removed by SaveState are
            // not brought back here.
            CreateLayers();
        }
        #endregion RestoreState

        #region CreateLayers
        public override void CreateLayers()
        {
            try
            {
                // Layer lookup and creation happen under the canvas lock, which the visibility
                // properties in this class also take.
                lock(this._Canvas)
                {
                    string layerName = RadarLayerEnum.Target.ToString();
                    Layer layer = this._Canvas.GetLayer(layerName);
                    if(layer == null)
                    {
                        layer = new Layer(layerName);
                        this._Canvas.Add(layer);
                    }
                    // An existing Target layer is reused and is always re-enabled.
                    layer.Enabled = true;

                    layerName = RadarLayerEnum.History.ToString();
                    layer = this._Canvas.GetLayer(layerName);
                    if (layer == null)
                    {
                        layer = new UICanvas.Layer(layerName);

                        this._Canvas.Add(layer);
                    }
                    // History visibility follows the canvas's ShowTargetHistory setting each time
                    // the layers are created.
                    layer.Enabled = this._Canvas.ShowTargetHistory;
                }
            }
            catch (Exception e)
            {
                // Failures are recorded in _LastError and published instead of being thrown.
                _LastError = e.Message;
                ExceptionManager.Publish(e);
            }
        }
        #endregion CreateLayers

        #region TargetVisible
        public bool TargetVisible
        {
            get
            {
                lock (this._Canvas)
                {
                    return true;
                }
            }
            set
            {
                // Enables or disables the Target layer. When the layer is missing, nothing changes
                // except that _LastError records it.
                lock (this._Canvas)
                {
                    string layerName = RadarLayerEnum.Target.ToString();
                    Layer layer = this._Canvas.GetLayer(layerName);
                    if (layer != null)
                    {
                        layer.Enabled = value;
                    }
                    else
                        this._LastError = "Canvas does not contain Target layer.";
                }
            }
        }
        #endregion TargetVisible

        #region HistoryVisible
        public bool HistoryVisible
        {
            get
            {
                lock(this._Canvas)
                {
                    Layer layer = this._Canvas.GetLayer(RadarLayerEnum.History.ToString());
                    // False when the History layer does not exist.
                    return layer != null && layer.Enabled;
                }
            }
            set
            {
                lock (this._Canvas)
                {
                    string layerName = RadarLayerEnum.History.ToString();
                    Layer layer = this._Canvas.GetLayer(layerName);
                    if (layer != null)
                    {
                        layer.Enabled = value;
                    }
                    else
                        this._LastError = "Canvas does not contain History layer.";
                }
            }
        }
        #endregion

        #region RefreshLayers
        /// <summary>
        /// Refreshs the layers.
        /// </summary>
        /// <param name="clear">if set to <c>true</c> [clear].</param>
        protected override void RefreshLayers(bool clear)
        {
            // With clear false, nothing happens. With true, both layers are emptied, Target is
            // re-enabled and History follows ShowTargetHistory, as in CreateLayers, but missing
            // layers are not created.
            if (clear)
            {
                Layer layer = this._Canvas.GetLayer("Target");
                if (layer != null)
                {
                    layer.Clear();
                    layer.Enabled = true;
                }
                layer = this._Canvas.GetLayer("History");
                if (layer != null)
                {
                    layer.Clear();
                    layer.Enabled = this._Canvas.ShowTargetHistory;
                }
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The canvas is detached from the target handler before the base class disposes.
            SharedModuleManager.RadarTargetHandler.DetachCanvas(this._Canvas);
            base.Dispose (disposing);
        }
        #endregion Dispose
    }
}
