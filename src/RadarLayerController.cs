/*
 * Base controller that ties a layer controller to a radar canvas and to one layer on it, picked by
 * name. The main constructor assigns the canvas and name, runs the overridable CreateLayers and
 * InitLayers, and then subscribes if asked, so those overrides run before any derived constructor
 * body does.
 */
using Torrimex.Obdatra.SharedLocalModules;
using System;
using System.Windows.Forms;

namespace Torrimex.Obdatra.Applications.Radar
{
    public class RadarLayerController : LayerController
    {
        protected RadarCanvas _Canvas;

        protected override void AfterStatusChanged(Torrimex.Obdatra.EventMediatorPublishableEvents.RadarStatusEnum status)
        {
            _Canvas.Invalidate();
        }

        public override bool Enable
        {
            get
            {
                // Any exception from the lookup, such as when no layer has this name, is stored in
                // _LastError; the getter then returns false and the setter leaves things
                // unchanged.
                try
                {
                    return _Canvas.GetLayer(_Name).Enabled;
                }
                catch (Exception ex)
                {
                    _LastError = ex.Message;
                    return false;
                }
            }
            set
            {
                try
                {
                    _Canvas.GetLayer(_Name).Enabled = value;
                }
                catch (Exception ex)
                {
                    _LastError = ex.Message;
                }
            }
        }

        public override void InitLayers()
        {
            // Pushes the current radar status through StatusChanged once at start-up, before
            // Subscribe is called in the constructor.
            StatusChanged(SharedModuleManager.RadarHandler.Status);
        }

        /// <summary>
        /// The parameterless form builds its own canvas; the shorter forms default to an empty
        /// layer name and to subscribing.
        /// </summary>
        public RadarLayerController() : this(new RadarCanvas()) { } 
        public RadarLayerController(RadarCanvas canvas) : this(canvas, string.Empty, true) { }
        public RadarLayerController(RadarCanvas canvas, string layerName) : this(canvas, layerName, true) { }
        public RadarLayerController(RadarCanvas canvas, string layerName, bool subscribe)
        {
            _Canvas = canvas;
            _Name = layerName;

            CreateLayers();

            InitLayers();

            if (subscribe)
            {
                Subscribe();
            }
        }
    }
}
