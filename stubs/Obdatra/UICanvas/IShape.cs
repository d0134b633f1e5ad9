// Stand-in for the suite's canvas layer (Torrimex.Obdatra.UICanvas), written from the Radar application's calls.
using System.Drawing;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.UICanvas
{
    /// <summary>A symbol on a layer of the canvas: placed by globe position, drawn in pixels through the context.</summary>
    public interface IShape
    {
        /// <summary>Whether the position (usually the cursor's) hits the shape.</summary>
        bool Contains(IGlobeContext g, GlobePoint p);

        string Label { get; set; }

        /// <summary>Drags the shape to a position.</summary>
        void Move(GlobePoint pos);

        /// <summary>Called when the shape leaves its layer.</summary>
        void OnRemove();

        void Draw(IGlobeContext g);
    }

    /// <summary>A shape that can be switched on and off.</summary>
    public interface ISymbolOnOff
    {
        bool On { get; set; }
    }

    /// <summary>A shape that shows itself selected while the user works on it.</summary>
    public interface ISymbolSelect
    {
        bool Selected { get; set; }
    }

    /// <summary>A shape that the user can drag.</summary>
    public interface IDraggable
    {
        bool IsDraggable { get; set; }
    }

    /// <summary>A shape that shows a text box.</summary>
    public interface IInfoDisplay
    {
        bool Border { get; set; }

        bool FillOn { get; set; }

        bool RoundCorner { get; set; }

        Font Font { get; set; }
    }

    /// <summary>A shape whose centre the arrow keys move.</summary>
    public interface IMoveCenter
    {
        void CenterMoveRight();

        void CenterMoveLeft();

        void CenterMoveUp();

        void CenterMoveDown();
    }

    /// <summary>
    /// A matcher that tells the kind of a shape as a value of the application's own enumeration of shape kinds;
    /// the enumeration is the application's, so its matching method is declared by the application.
    /// </summary>
    public interface IShapeEnumMatch
    {
    }
}
