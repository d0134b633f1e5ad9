using System;

using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Toolkit.DisposableBase;
using Torrimex.Toolkit.ExceptionManagement;

namespace Torrimex.Obdatra.Applications.Radar
{
    /// <summary>
    /// VesselController serves as controlling vessel layer.
    /// </summary>
    public class VesselController : RadarLayerController
    {
        /// <summary>
        /// VSymbol object
        /// </summary>
        [Disposable]
        private VSymbol _Vector = null;

        /// <summary>
        /// This method is used to save the VectorRef status.
        /// </summary>
        public override void SaveState()
        {
            // Saving only switches the vector off. Restoring works the visibility out again from
            // the canvas settings rather than reading back an earlier value.
            if (_Vector != null)
            {
                _Vector.On = false;
            }
        }

        /// <summary>
        /// This method is used to set the status of the VectorRef.
        /// </summary>
        public override void RestoreState()
        {
            if (_Vector != null)
            {
                // The vector is shown for ground reference in any motion mode, but for water
                // reference only in true motion. Water reference in any other motion mode leaves
                // it hidden.
                _Vector.On = _Canvas.VectorRef == VectorRefEnum.GroundRef ? true : _Canvas.VectorRef == VectorRefEnum.WaterRef && _Canvas.MotionMode == MotionEnum.TrueMotion ? true : false;
            }
        }

        /// <summary>
        /// This method is used to create vector layers and add them in canvas.
        /// </summary>
        public override void CreateLayers()
        {
            try
            {
                // The symbol is created only once and reused by later calls.
                if (_Vector is null)
                {
                    _Vector = new VSymbol(_Canvas);
                }

                Layer layer = _Canvas.GetLayer(_Name);
                // An existing canvas layer with this name is reused, and a new one is created only
                // when none exists.
                if (layer is null)
                {
                    layer = new Layer(_Name);
                }

                layer.Add(_Vector);
                layer.Enabled = true;

                _Canvas.Add(layer);
            }
            catch (Exception e)
            {
                // Failures are recorded and published rather than rethrown, so callers continue
                // without an exception.
                _LastError = e.Message;
                ExceptionManager.Publish(e);
            }
        }

        /// <summary>
        /// Contructor for this class.
        /// </summary>
        /// <param name="canvas">radar canvas</param>
        public VesselController(RadarCanvas canvas) : base(canvas, RadarLayerEnum.Vessel.ToString(), false)
        {
        }
    }
}
