// Stand-in for the suite's drawing context of the canvas (Torrimex.Obdatra.Geo.IGlobeContext), written from the Radar application's calls.
using System.Drawing;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.Geo
{
    /// <summary>
    /// What a shape draws through: the projection between globe positions and pixels, the current pen, brush,
    /// font and arrow, the drawing calls in globe positions, and the pens and brushes shared by all canvases (the palette).
    /// </summary>
    public interface IGlobeContext
    {
        /// <summary>The GDI+ surface drawn on (set by the canvas when it paints).</summary>
        Graphics Graphics { get; set; }

        /// <summary>The pen of the outlines; null draws no outline.</summary>
        Pen Pen { get; set; }

        /// <summary>The brush of the fills and texts; null fills nothing.</summary>
        Brush Brush { get; set; }

        Font Font { get; set; }

        /// <summary>The arrow head drawn on the lines; null draws none.</summary>
        ArrowParam Arrow { get; set; }

        /// <summary>The pixel of a globe position.</summary>
        Point ToDev(GlobePoint pos);

        /// <summary>The globe position of a pixel.</summary>
        GlobePoint ToGlobe(Point pos);

        /// <summary>Keeps the pen, brush, font and arrow, to be given back to <see cref="Restore"/>.</summary>
        IGraphicsSettings Save();

        void Restore(IGraphicsSettings settings);

        Pen GetSharedPen(int location);

        Pen GetSharedPen(PenColorEnum color);

        Pen GetSharedPen(SharedGraphicalAttributes attribute);

        Brush GetSharedBrush(int location);

        Brush GetSharedBrush(BrushColorEnum color);

        Brush GetSharedBrush(SharedGraphicalAttributes attribute);

        /// <summary>A circle of a radius in pixels round a globe position, filled with the brush, outlined with the pen.</summary>
        void DrawCircle(GlobePoint center, int radius);

        /// <summary>A circle of a radius in pixels round a pixel.</summary>
        void DrawCircle(Point center, int radius);

        /// <summary>A cross of arms of the given length in pixels; diagonal: an x rather than a +.</summary>
        void DrawCross(GlobePoint center, int size, bool diagonal);

        /// <summary>A straight line between two positions, leaving out the first gap pixels; the arrow head if one is set.</summary>
        void DrawLine(GlobePoint from, GlobePoint to, int gap);

        /// <summary>A line from a position along a true bearing for a distance.</summary>
        void DrawLine(GlobePoint from, Angle bearing, Distance length);

        /// <summary>A text beside a position: horizontal -1 left of it, 0 centred, 1 right of it; vertical -1 above, 0 centred, 1 below.</summary>
        void DrawText(GlobePoint pos, string text, int horizontal, int vertical);

        /// <summary>Whether a pixel lies within a radius in pixels of a globe position.</summary>
        bool InCircle(GlobePoint center, int radius, Point pos);
    }
}
