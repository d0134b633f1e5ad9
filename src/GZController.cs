using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Toolkit.DisposableBase;
using Torrimex.Toolkit.ExceptionManagement;

namespace Torrimex.Obdatra.Applications.Radar
{
    /// <summary>
    /// This class is responsible for managing guard zone selection/manipulation from UI.
    /// In addition, it:
    /// - selected symbol is dragged on the UI. 
    /// </summary>
    public class GZController : RadarLayerController
    {
        /// <summary>
        /// This method set values to guard zone attributes based on the messages from NSRadar
        /// </summary>
        private void SetInitialGZ()
        {
            // Zone index 0 takes the GZ1 values and index 1 the GZ2 values.
            var radar = SharedModuleManager.RadarHandler;

            _GZSymbol.SetGuardZone(0,
                radar.GZ1On, radar.GZ1NorthRel, radar.GZ1RangeStart, radar.GZ1RangeEnd, radar.GZ1Azimuth, radar.GZ1Width);
            _GZSymbol.SetGuardZone(1,
                radar.GZ2On, radar.GZ2NorthRel, radar.GZ2RangeStart, radar.GZ2RangeEnd, radar.GZ2Azimuth, radar.GZ2Width);
        }

        /// <summary>
        /// GuardZoneListSymbol object
        /// </summary>
        [Disposable]
        private GuardZoneListSymbol _GZSymbol = null;

        /// <summary>
        /// Constructor for this class.
        /// </summary>
        /// <param name="canvas">radar canvas</param>
        public GZController(RadarCanvas canvas) : base(canvas, RadarLayerEnum.GuardZones.ToString(), false)
        {
        }

        /// <summary>
        /// This method Moves guard zone along the pos.
        /// </summary>
        /// <param name="pos">current cursor position</param>
        /// <param name="number">number of guard zone</param>
        public void Move(GlobePoint pos, byte number)
        {
            var radar = SharedModuleManager.RadarHandler;

            var calc = GlobeCalc.Instance();
            var cursorBearing = calc.Course(_Canvas.VesselPosition, pos);
            cursorBearing.To360();

            // Any number other than 0 uses the GZ2 settings.
            var northRel = number is 0
                ? radar.GZ1NorthRel
                : radar.GZ2NorthRel;
            // A northRel of 1 keeps the azimuth true; otherwise it is made relative to heading.
            // With heading 40° and cursor bearing 30°, -10 becomes 350 after To360.
            var cursorAzimuth = northRel is 1
                ? cursorBearing.InDeg
                : cursorBearing.InDeg - _Canvas.VesselHeading.InDeg;
            var az = Angle.Deg(cursorAzimuth);
            az.To360();
            // The azimuth is sent in tenths of a degree; for example, 123.4° becomes 1234.
            var azimuth = Convert.ToInt16(az.InDeg * 10);

            var cursorRange = calc.Length(_Canvas.VesselPosition, pos);
            // The zone's radial length is kept; only its position follows the cursor.
            double range = number is 0
                ? radar.GZ1RangeEnd - radar.GZ1RangeStart
                : radar.GZ2RangeEnd - radar.GZ2RangeStart;
            var width = number is 0
                ? radar.GZ1Width
                : radar.GZ2Width;

            // Cursor in the middle of GZ. We need the halfway the arc up from here.
            var rangeStart = cursorRange.InMeters - (range / 2);
            // The start is clamped to 1 m and the end keeps the full length. A 400 m zone with the
            // cursor at 150 m gives 1 to 401 instead of -50 to 350.
            if (rangeStart < 1)
            {
                rangeStart = 1;
            }
            var rangeEnd = rangeStart + range;

            // Width is unchanged. The zone is sent to the radar handler; the symbol here is not
            // updated by this call.
            radar.SetGuardZone(number, northRel, Convert.ToInt32(rangeStart), Convert.ToInt32(rangeEnd), azimuth, width);
        }

        /// <summary>
        /// This method move the GZ selected by 'Current'
        /// </summary>
        /// <param name="pos">Position</param>
        public void Move(GlobePoint pos)
        {
            GuardZoneSelection selected = _GZSymbol.Current;

            if (selected != GuardZoneSelection.None)
            {
                // The selection value is used directly as the zone number.
                Move(pos, (byte)selected);
            }
        }

        /// <summary>
        /// This method makes the guard zone move along an radial of the radar.
        /// </summary>
        /// <param name="id">Guard Zone ID</param>
        /// <param name="bearing">Guard Zone bearing</param>
        public void GZSetBearing(byte id, short bearing)
        {
            _GZSymbol.SetBearing(id, bearing);
        }

        /// <summary>
        /// This method makes the guard zone change its width.
        /// </summary>
        /// <param name="id">Guard Zone ID</param>
        /// <param name="width">Guard Zone width</param>
        public void GZSetWidth(byte id, short width)
        {
            _GZSymbol.SetWidth(id, width);
        }

        /// <summary>
        /// This method makes the guard zone elongate along a radial.
        /// </summary>
        /// <param name="id">Guard Zone ID</param>
        /// <param name="rangeStart">Range start</param>
        /// <param name="rangeEnd">Range end</param>
        public void GZSetRange(byte id, int rangeStart, int rangeEnd)
        {
            _GZSymbol.SetRange(id, rangeStart, rangeEnd);
        }

        /// <summary>
        /// This variable specifies whether a point is in GZ. If yes, it identifies which GZ the point sits in.
        /// </summary>
        public byte Current
        {
            get => (byte)_GZSymbol.Current;
            set => _GZSymbol.Current = (GuardZoneSelection)value;
        }

        /// <summary>
        /// This method is for selecting the GZ being moved. 
        /// The ID "0" happens to represent the first GZ selected=true, hence "0" refers to GuardZone1. 
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="selected">Selected</param>
        public void SetGZSelection(byte id, bool selected)
        {
            // Current must be set first, because the Selected setter applies only to the zone
            // whose number equals Current.
            _GZSymbol.Current = (GuardZoneSelection)id;
            _GZSymbol.Selected = selected;
        }

        /// <summary>
        /// This method takes care of setting guard zone symbol attributes.
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="on">On</param>
        /// <param name="northRel">north rel</param>
        /// <param name="rangeStart">Start of the range</param>
        /// <param name="rangeEnd">End of the range</param>
        /// <param name="azimuth">azimuth</param>
        /// <param name="width">width</param>
        public void GZSetupChanged(byte id, byte on, int northRel, int rangeStart,
            int rangeEnd, short azimuth, short width)
        {
            _GZSymbol.SetGuardZone(id, on, northRel, rangeStart, rangeEnd, azimuth, width);
        }

        /// <summary>
        /// This method is used to save the guard zone status.
        /// </summary>
        public override void SaveState()
        {
            // Only hides the layer and leaves the zones as they are. Does nothing before the layer
            // exists.
            Layer layer = _Canvas.GetLayer(_Name);
            if (layer is null)
            {
                return;
            }

            layer.Enabled = false;
        }

        /// <summary>
        /// This method is used to set the guard zone as On.
        /// </summary>
        public override void RestoreState()
        {
            Layer layer = _Canvas.GetLayer(_Name);
            if (layer is null)
            {
                return;
            }

            layer.Enabled = true;
        }

        /// <summary>
        /// This method is used to display the guard zone.
        /// </summary>
        public override void CreateLayers()
        {
            try
            {
                Layer layer = _Canvas.GetLayer(_Name);
                if (layer is null)
                {
                    layer = new Layer(_Name);
                }

                // A new symbol is created on every call, and an existing layer is reused.
                // SetInitialGZ must run after this assignment because it writes into _GZSymbol.
                _GZSymbol = new GuardZoneListSymbol(_Canvas);
                layer.Add(_GZSymbol);
                layer.Enabled = true;
                SetInitialGZ();

                _Canvas.Add(layer);
            }
            catch (Exception e)
            {
                _LastError = e.Message;
                ExceptionManager.Publish(e);
            }
        }
    }
}
