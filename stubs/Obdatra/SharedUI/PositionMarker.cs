// Stand-in for the suite's position marker symbol (Torrimex.Obdatra.SharedUI), written from the Radar application's calls.
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>A marker at a globe position: a filled circle and a cross, in the shared pens and brush of the given palette locations.</summary>
    public class PositionMarker : IShape
    {
        private const int Radius = 8;
        private const int CrossSize = 12;

        /// <summary>Where the marker is; zero: nowhere.</summary>
        protected GlobePoint _Pos;

        private readonly int _crossPen;
        private readonly int _fill;
        private readonly int _circlePen;

        public PositionMarker(int crossPenIndex, int fillIndex, int circlePenIndex, GlobePoint pos)
        {
            _crossPen = crossPenIndex;
            _fill = fillIndex;
            _circlePen = circlePenIndex;
            _Pos = pos;
            Label = string.Empty;
        }

        public GlobePoint Position
        {
            get { return _Pos; }
        }

        public string Label { get; set; }

        public virtual void Draw(IGlobeContext g)
        {
            if (_Pos.IsZero)
            {
                return;
            }
            IGraphicsSettings saved = g.Save();
            try
            {
                g.Pen = g.GetSharedPen(_circlePen);
                g.Brush = g.GetSharedBrush(_fill);
                g.DrawCircle(_Pos, Radius);
                g.Pen = g.GetSharedPen(_crossPen);
                g.DrawCross(_Pos, CrossSize, false);
            }
            finally
            {
                g.Restore(saved);
            }
        }

        public bool Contains(IGlobeContext g, GlobePoint p)
        {
            return !_Pos.IsZero && g.InCircle(_Pos, Radius, g.ToDev(p));
        }

        public void Move(GlobePoint pos)
        {
            _Pos = pos;
        }

        public void OnRemove()
        {
        }
    }
}
