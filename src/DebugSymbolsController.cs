/*
 * Provides a debug radar layer that holds three boundary-area symbols, plus boolean settings that
 * switch those symbols, the whole layer and the look of every info-display shape on the canvas.
 * The base constructor builds the layer and symbols first, and only then does this constructor
 * register with the settings manager. Disposal unregisters before the base dispose runs. Each
 * setter changes its state and then asks the canvas to redraw. The info-display setters walk every
 * canvas layer under a lock on the canvas, and the route setting is passed on only as a published
 * event.
 */
using System;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.EventMediatorInterface;

using Torrimex.Obdatra.UICanvas;
using System.Reflection;
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Toolkit.DisposableBase;
using Torrimex.Toolkit.SettingsPanel;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.EventMediator;
using System.Collections;
using System.Collections.Generic;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Obdatra.Common.UnitConversion;

namespace Torrimex.Obdatra.Applications.Radar
{
    /// <summary>
    /// Search predicate passed to Layer.Find; it accepts a shape purely by whether it implements
    /// IInfoDisplay, whatever its concrete type.
    /// </summary>
    public class SearchByInfoSymbol : Layer.ISearch
    {
        public bool Match(IShape shape)
        {
            return shape is IInfoDisplay;
        }
    }

    public class DebugSymbolsController : RadarLayerController
    {
        [Disposable]
        private OffsetBoundsSymbol _OffsetBoundsSymbol;
        [Disposable]
        private CenterBoundsSymbol _CenterBoundsSymbol;
        [Disposable]
        private LookAheadBoundsSymbol _LookAheadBoundsSymbol;

        /// <summary>
        /// Last values written through the info-display settings; the getters report these fields
        /// and never read the shapes back.
        /// </summary>
        private bool _InfoSymbolBorderEnable;
        private bool _InfoRoundCorner;
        private bool _InfoFillEnable;

        private bool _AWRouteV2Enabled;

        /// <summary>
        /// The argument maps straight onto layer visibility: true enables the debug layer, false
        /// disables it.
        /// </summary>
        protected override void RefreshLayers(bool clear)
        {
            Enable = clear;
        }

        protected override void Dispose(bool disposing)
        {
            // Unregisters before base disposal, mirroring the registration made in the
            // constructor.
            SettingsManager.Instance.Unregister(this);
            base.Dispose(disposing);
        }

        public DebugSymbolsController(RadarCanvas canvas) : base(canvas, RadarLayerEnum.Debug.ToString(), true)
        {
           // Runs after the base constructor has already called CreateLayers, InitLayers and
           // Subscribe, so the symbol fields are set by the time the controller is registered.
           SettingsManager.Instance.Register(this);
        }

        public override void CreateLayers()
        {
            try
            {
                // Reuses a layer of this name if the canvas already has one; otherwise it creates
                // one, enables it and adds it to the canvas.
                Layer l = _Canvas.GetLayer(_Name);

                if (l == null)
                {
                    l = new Layer(_Name);
                    l.Enabled = true;
                    _Canvas.Add(l);
                }

                // Each symbol is created only while its field is null, so instances are kept
                // across calls, but every call still turns all three off and adds them to the
                // layer.
                if (_OffsetBoundsSymbol == null)
                    _OffsetBoundsSymbol = new OffsetBoundsSymbol(_Canvas);
                if (_CenterBoundsSymbol == null)
                    _CenterBoundsSymbol = new CenterBoundsSymbol(_Canvas);
                if (_LookAheadBoundsSymbol == null)
                    _LookAheadBoundsSymbol = new LookAheadBoundsSymbol(_Canvas);

                _OffsetBoundsSymbol.On = false;
                _CenterBoundsSymbol.On = false;
                _LookAheadBoundsSymbol.On = false;


                l.Add(_OffsetBoundsSymbol);
                l.Add(_CenterBoundsSymbol);
                l.Add(_LookAheadBoundsSymbol);
            }
            catch (Exception ex)
            {
                // Failures are recorded and published rather than rethrown, so construction
                // carries on; the symbol fields can then stay null, which the area-enable
                // properties below dereference directly.
                _LastError = ex.Message;
                ExceptionManager.Publish(ex);
            }
        }

        /// <summary>
        /// Saving hides the debug layer and restoring shows it again; the visibility it had before
        /// saving is not kept.
        /// </summary>
        public override void SaveState()
        {
            Enable = false;
        }

        public override void RestoreState()
        {
            Enable = true;
        }

        [Setting("RDebug")]
        [Obfuscation(Feature = "renaming")]
        public bool DebugEnable
        {
            get
            {
                // Goes through the base Enable, which looks up this controller's layer on the
                // canvas by name.
                return Enable;
            }
            set
            {
                Enable = value;
                _Canvas.Redraw();
            }
        }

        [Setting("RDebug")]
        [Obfuscation(Feature = "renaming")]
        public bool OffsetAreaEnable
        {
            get { return _OffsetBoundsSymbol.On; }
            set { _OffsetBoundsSymbol.On = value; _Canvas.Redraw(); }
        }
        [Setting("RDebug")]
        [Obfuscation(Feature = "renaming")]
        public bool CenterAreaEnable
        {
            get { return _CenterBoundsSymbol.On; }
            set { _CenterBoundsSymbol.On = value; _Canvas.Redraw(); }
        }

        [Setting("RDebug")]
        [Obfuscation(Feature = "renaming")]
        public bool LoockAheadAreaEnable
        {
            get { return _LookAheadBoundsSymbol.On; }
            set { _LookAheadBoundsSymbol.On = value; _Canvas.Redraw(); }
        }

        [Setting("RDebug")]
        [Obfuscation(Feature = "renaming")]
        public bool InfoBorderEnable
        {
            get { return _InfoSymbolBorderEnable; }
            set
            {
                _InfoSymbolBorderEnable = value;

                Layer[] layers;

                // The canvas lock is held while shapes are collected and changed across all
                // layers, not only the debug layer; the redraw happens after the lock is released.
                lock (_Canvas)
                {
                    layers = _Canvas.GetLayers();

                    foreach (Layer l in layers)
                    {
                        // A fresh list for each layer is filled by Find; the as-cast below cannot
                        // give null, because the search accepts only IInfoDisplay shapes.
                        IList list = new ArrayList();

                        l.Find(new SearchByInfoSymbol(), list);

                        foreach (IShape s in list)
                        {
                            (s as IInfoDisplay).Border = _InfoSymbolBorderEnable;
                        }
                    }
                }

                _Canvas.Redraw();
            }
        }

        [Setting("RDebug")]
        [Obfuscation(Feature = "renaming")]
        public bool InfoFillEnable
        {
            get { return _InfoFillEnable; }
            set
            {
                _InfoFillEnable = value;

                Layer[] layers;

                // Same walk as InfoBorderEnable, applying the fill flag to each info-display shape
                // found.
                lock (_Canvas)
                {
                    layers = _Canvas.GetLayers();

                    foreach (Layer l in layers)
                    {
                        IList list = new ArrayList();

                        l.Find(new SearchByInfoSymbol(), list);

                        foreach (IShape s in list)
                        {
                            (s as IInfoDisplay).FillOn = _InfoFillEnable;
                        }
                    }
                }

                _Canvas.Redraw();
            }
        }

        [Setting("RDebug")]
        [Obfuscation(Feature = "renaming")]
        public bool InfoRoundCorner
        {
            get { return _InfoRoundCorner; }
            set
            {
                _InfoRoundCorner = value;

                Layer[] layers;

                // Same walk again, applying the rounded-corner flag to each info-display shape
                // found.
                lock (_Canvas)
                {
                    layers = _Canvas.GetLayers();

                    foreach (Layer l in layers)
                    {
                        IList list = new ArrayList();

                        l.Find(new SearchByInfoSymbol(), list);

                        foreach (IShape s in list)
                        {
                            (s as IInfoDisplay).RoundCorner = _InfoRoundCorner;
                        }
                    }
                }

                _Canvas.Redraw();
            }
        }

        [Setting("RDebug")]
        [Obfuscation(Feature = "renaming")]
        public bool AWRouteV2Enabled
        {
            get { return _AWRouteV2Enabled; }
            set
            {
                _AWRouteV2Enabled = value;
                // The controller only stores the flag; the rest of the application learns of the
                // change from the event published with the new value.
                EventMediatorFacade.Publish(new AWRouteV2EnabledEventArgs(value));
                _Canvas.Redraw();
            }
        }
    }
}
