/*
 * Builds and owns the radar's common overlay layer: the heading, north indicator, safety ring,
 * range rings, azimuth markers, centre mark and no-data symbols. CreateLayers has to run first. It
 * creates each symbol once, sets its starting visibility from the canvas settings, and adds all of
 * them to one layer named after the Common layer value. The public setters then switch single
 * symbols on or off, or pass radar values to them: the safety radius, the simulation flag and the
 * warm-up seconds. SaveState and RestoreState hide the safety ring and show it again.
 */
using System;

using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.Base;
using Torrimex.Toolkit.DisposableBase;
using Torrimex.Toolkit.ExceptionManagement;


namespace Torrimex.Obdatra.Applications.Radar
{
    /// <summary>
    /// Controls the display of the common radar symbols:
    ///        North Bug symbol
    ///        Heading Indicator symbol
    ///        Safety Ring on/off 
    /// </summary>
    public class CommonSymbolsController : RadarLayerController
    {
        public CommonSymbolsController(RadarCanvas canvas)
            : base(canvas, RadarLayerEnum.Common.ToString(), false)
        {
        }

        /// <summary>
        /// Each symbol field stays null until CreateLayers runs, so every public setter below would
        /// throw a NullReferenceException if called before it.
        /// </summary>
        [Disposable]
        CenterSymbol _Center;
        [Disposable]
        HeadingSymbol _Heading; 
        [Disposable]
        NorthIndicatorSymbol _North; 
        [Disposable]
        SafeZoneSymbol _SafeZone;
        [Disposable]
        RingsSymbol _Rings;
        [Disposable]
        AzimuthMarkersSymbol _BearingCircle;
        [Disposable]
        NODATASymbol _NODATA;

        protected override void RefreshLayers(bool clear)
        {
            // The clear flag is not used; a refresh only takes the current status from the shared
            // radar handler and hands it to StatusChanged.
            RadarHandler rh = SharedModuleManager.RadarHandler;
            EventMediatorPublishableEvents.RadarStatusEnum status = rh.Status;
            StatusChanged(status);
        }

        public override void SaveState()
        {
            // Saving turns the safety ring off; RestoreState turns it back on from the canvas's
            // ShowSafeRing flag, not from the value it had before.
            if (_SafeZone != null)
                _SafeZone.On = false;
        }

        public override void RestoreState()
        {
            if (_SafeZone != null)
                _SafeZone.On = _Canvas.ShowSafeRing;
        }

        public override void CreateLayers()
        {
            try
            {
                // Each symbol is created only when its field is null, so calling CreateLayers
                // again reuses the same instances instead of building new ones.
                if (_Heading == null)
                    _Heading = new HeadingSymbol(_Canvas);

                if (_North == null)
                    _North = new NorthIndicatorSymbol(_Canvas);

                if (_SafeZone == null)
                    _SafeZone = new SafeZoneSymbol(_Canvas);

                if (_Rings == null)
                    _Rings = new RingsSymbol(_Canvas);

                if (_BearingCircle == null)
                    _BearingCircle = new AzimuthMarkersSymbol(_Canvas);

                if (_Center == null)
                   _Center = new CenterSymbol(_Canvas);

                if (_NODATA == null)
                    _NODATA = new NODATASymbol(_Canvas);

                IRadarSettings settings = _Canvas as IRadarSettings;
                // Visibility is set only when the canvas implements IRadarSettings, and _NODATA's
                // On is never set here at all.
                if (settings != null)
                {
                    _Heading.On = true;
                    _North.On = true;
                    _SafeZone.On = settings.ShowSafeRing;
                    _Rings.On = settings.RingsOn;
                    _BearingCircle.On = true;
                    _Center.On = true; //we always show this - symbol will never move
                }

                Layer l = _Canvas.GetLayer(_Name);
                // if layer already exists replace it with what normally would be brand new layer
                // in anycase this prevents duplicates creeping in
                if (l == null)
                    l = new Layer(_Name);

                l.Add(_Heading);
                l.Add(_North);
                l.Add(_SafeZone);
                l.Add(_Rings);
                l.Add(_BearingCircle);
                l.Add(_Center);
                l.Add(_NODATA);
                l.Enabled = true;
                _Canvas.Add(l);
            }
            catch (Exception exp)
            {
                // A failure anywhere in the try block is not rethrown: the message is kept in
                // _LastError and published, and if it happens before _Canvas.Add the layer is not
                // added.
                _LastError = exp.Message;
                ExceptionManager.Publish(exp);
            }
        }

        public void NorthVisible(bool visible)
        {
            _North.On = visible;
        }

        public void HeadingVisible(bool visible)
        {
            _Heading.On = visible;
        }

        public void BearingCircleVisible(bool visible)
        {
            _BearingCircle.On = visible;
        }

        public void RingsOnChanged(bool visible)
        {
            _Rings.On = visible;
        }

        public void SafeZoneVisible(bool visible)
        {
            _SafeZone.On = visible;
        }

        public void SimulateModeChanged(bool simulate)
        {
            _NODATA.Simulate = simulate;
        }

        public void WarmTimeRemainingChanged(int timeInSec)
        {
            _NODATA.WarmingUpTime = timeInSec;
            // Only the warm-up countdown forces a canvas repaint here; the other setters change
            // symbol state without calling Invalidate.
            _Canvas.Invalidate();
        }

        public void SafeZoneChanged(int radius)
        {
            _SafeZone.Radius = radius;
        }


    }
}
