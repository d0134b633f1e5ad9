/*
 * Manages the layer that holds one VRMEBLListSymbol. CreateLayers creates it once, and the other
 * methods read or set its current entry, angle and distance, or move it to a position. The symbol
 * is hidden or shown again when the controller's state is saved and restored.
 */
using System;

using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Toolkit.DisposableBase;

using Torrimex.Obdatra.Base;


namespace Torrimex.Obdatra.Applications.Radar
{
    public class EBLVRMController : RadarLayerController
    {

        public EBLVRMController(RadarCanvas canvas)
            : base(canvas, RadarLayerEnum.EBLVRM.ToString(), false)
        {

        }

        public override void SaveState()
        {
            // The controller is disabled even when no symbol exists yet; in that case the saved
            // flag keeps its previous value, which is false at first.
            Enable = false;
            if (_VRMEBL == null)
                return;

            _SavedVRMEBLOn = _VRMEBL.On;
        }

        public override void RestoreState()
        {
            Enable = true;
            if (_VRMEBL == null)
                return;

            _VRMEBL.On = _SavedVRMEBLOn;
        }

        public override void CreateLayers()
        {
            try
            {
                if (_VRMEBL == null)
                {
                    _VRMEBL = new VRMEBLListSymbol(_Canvas);
                }
                // The symbol always starts hidden after CreateLayers, even when an existing
                // instance is reused.
                _VRMEBL.On = false;

                Layer l = _Canvas.GetLayer(_Name);
                // if layer already exists replace it with what normally would be brand new layer
                // in anycase this prevents duplicates creeping in
                if (l == null)
                    l = new Layer(_Name);


                l.Add(_VRMEBL);
                l.Enabled = true;
                _Canvas.Add(l);
            }
            catch (Exception exp)
            {
                _LastError = exp.Message;
                ExceptionManager.Publish(exp);
            }
        }

        public void Visible(bool visible)
        {
            _VRMEBL.On = visible;
        }

        public void SetCurrent(int current)
        {
            _VRMEBL.Current = current;
        }
        
        public int GetCurrent()
        {
            return _VRMEBL.Current;
        }


        public int GetEBL()
        {
            // If the value is fractional, Convert.ToInt32 rounds to the nearest integer with
            // halves going to the even number, so 44.5 gives 44 and 45.5 gives 46; GetVRM does the
            // same.
            return Convert.ToInt32(_VRMEBL.EBLAngle);
        }


        public int GetVRM()
        {
            return Convert.ToInt32(_VRMEBL.Distance);
        }

        public void SetVRM(int _value)
        {
            _VRMEBL.Distance = _value;
        }

        public void SetEBL(int _value)
        {
            _VRMEBL.EBLAngle = _value;
        }

        /// <summary>
        /// Moves the ebl and vrm
        /// </summary>
        public void Move(GlobePoint pos, byte number)
        {           
            // Both the EBL and the VRM are moved with the same position and entry number, so one
            // drag repositions both together.
            _VRMEBL.MoveEBL(pos, number);
            _VRMEBL.MoveVRM(pos, number);
        }

        public void ResetEBLCenter()
        {
            _VRMEBL.EBLFloatingCenterReset();
        }

        public bool IsOffset
        {
            get
            {
                return _VRMEBL.IsOffset;
            }
        }

        [Disposable]
        VRMEBLListSymbol _VRMEBL;
        bool _SavedVRMEBLOn;

    }
}
