// Stand-in for the suite's canvas layer (Torrimex.Obdatra.UICanvas), written from the Radar application's calls.
using System;
using System.Drawing;

namespace Torrimex.Obdatra.UICanvas
{
    /// <summary>The pens of a canvas: pen n takes the palette colour of locations[n]; callers then set widths, dashes and caps.</summary>
    public class PenSet : IDisposable
    {
        private readonly int[] _locations;
        private readonly Pen[] _pens;

        public PenSet(int[] locations)
        {
            _locations = (int[])locations.Clone();
            _pens = new Pen[_locations.Length];
            for (int n = 0; n < _pens.Length; n++)
            {
                _pens[n] = new Pen(CanvasPalette.GetColor(_locations[n]));
            }
        }

        public Pen this[int index]
        {
            get { return _pens[index]; }
        }

        /// <summary>Gives every pen the palette colour of its location again.</summary>
        internal void ApplyPalette()
        {
            for (int n = 0; n < _pens.Length; n++)
            {
                _pens[n].Color = CanvasPalette.GetColor(_locations[n]);
            }
        }

        public void Dispose()
        {
            foreach (Pen pen in _pens)
            {
                pen.Dispose();
            }
        }
    }

    /// <summary>The brushes of a canvas: brush n is solid in the palette colour of locations[n].</summary>
    public class BrushSet : IDisposable
    {
        private readonly int[] _locations;
        private readonly SolidBrush[] _brushes;

        public BrushSet(int[] locations)
        {
            _locations = (int[])locations.Clone();
            _brushes = new SolidBrush[_locations.Length];
            for (int n = 0; n < _brushes.Length; n++)
            {
                _brushes[n] = new SolidBrush(CanvasPalette.GetColor(_locations[n]));
            }
        }

        internal void ApplyPalette()
        {
            for (int n = 0; n < _brushes.Length; n++)
            {
                _brushes[n].Color = CanvasPalette.GetColor(_locations[n]);
            }
        }

        public void Dispose()
        {
            foreach (SolidBrush brush in _brushes)
            {
                brush.Dispose();
            }
        }
    }
}
