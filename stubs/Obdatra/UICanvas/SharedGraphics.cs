// Stand-in for the suite's canvas layer (Torrimex.Obdatra.UICanvas), written from the Radar application's calls.
using System.Drawing;

namespace Torrimex.Obdatra.UICanvas
{
    /// <summary>Named pen locations of the canvas palette.</summary>
    public enum PenColorEnum
    {
        RadarCenterSymbolPenIndex = 64,
        RadarInfoPenIndex = 65,
        RadarVesselPenIndex = 66,
        RadarActiveWaypointPenForShipIndex = 67,
    }

    /// <summary>Named brush locations of the canvas palette.</summary>
    public enum BrushColorEnum
    {
        RadarInfoBrushIndex = 68,
        Periscopic_Corners = 69,
        BlackForeground = 70,
        Info = 71,
    }

    /// <summary>Named pen locations of the canvas palette.</summary>
    public enum SharedPen
    {
        Orange = 72,
        Red = 73,
        ViewDrag = 74,
        GuardZoneSelected = 75,
        GuardZoneUnSelected1 = 76,
        GuardZoneUnSelected2 = 77,
    }

    /// <summary>Named brush locations of the canvas palette.</summary>
    public enum SharedBrush
    {
        Orange = 78,
        Red = 79,
        ViewDrag = 80,
        GZIntersection = 81,
    }

    /// <summary>Named brush locations of the canvas palette.</summary>
    public enum SharedBrushes
    {
        GuardZoneBorder = 82,
        Track_Targets__Selected_Heading_Marker_ = 83,
        GPS_wind_vectors = 84,
        Solid_Yellow = 85,
        GuardZoneUnSelected1 = 86,
        GuardZoneUnSelected2 = 87,
    }

    /// <summary>Palette locations named for what they show; each gives a pen and a brush.</summary>
    public enum SharedGraphicalAttributes
    {
        Background = 88,
        HighlightMeasurement = 89,
        PassiveMeasurement = 90,
        RadarAzimuth = 91,
        RadarWarnings = 92,
    }

    /// <summary>What <see cref="Torrimex.Obdatra.Geo.IGlobeContext.Save"/> keeps: pen, brush, font and arrow.</summary>
    public interface IGraphicsSettings
    {
    }

    /// <summary>
    /// An arrow head on the lines: its length and half width in pen widths (at least 2 pixels each), the length
    /// negative for a head pointing to the end of the line, and its place as the fraction of the line back from its end.
    /// </summary>
    public class ArrowParam
    {
        public ArrowParam(float length, float width, float position)
        {
            Length = length;
            Width = width;
            Position = position;
        }

        public float Length { get; private set; }

        public float Width { get; private set; }

        public float Position { get; private set; }
    }

    /// <summary>The colours of the canvases by palette location, with the pen and brush shared by all canvases for each location.</summary>
    internal static class CanvasPalette
    {
        private static readonly Color[] _colors =
        {
            // 0..31: general locations (the application's own colour lists index them too)
            Color.White, Color.Yellow, Color.Cyan, Color.LimeGreen,
            Color.Orange, Color.Red, Color.LightGray, Color.Magenta,
            Color.Yellow, Color.Green, Color.DodgerBlue, Color.Gold,
            Color.Salmon, Color.Turquoise, Color.Violet, Color.Gray,
            Color.Cyan, Color.LightGreen, Color.Khaki, Color.FromArgb(80, Color.Yellow),
            Color.Orange, Color.Red, Color.LightSkyBlue, Color.Pink,
            Color.White, Color.Cyan, Color.White, Color.LightGray,
            Color.Gray, Color.Cyan, Color.LawnGreen, Color.Yellow,
            // 32..63: more general locations
            Color.LightCoral, Color.PaleGreen, Color.SkyBlue, Color.Wheat,
            Color.Plum, Color.Aquamarine, Color.Coral, Color.Silver,
            Color.Tomato, Color.SpringGreen, Color.CornflowerBlue, Color.Moccasin,
            Color.Orchid, Color.MediumTurquoise, Color.DarkOrange, Color.Gainsboro,
            Color.HotPink, Color.GreenYellow, Color.DeepSkyBlue, Color.PeachPuff,
            Color.MediumPurple, Color.PaleTurquoise, Color.SandyBrown, Color.LightSlateGray,
            Color.Crimson, Color.Chartreuse, Color.RoyalBlue, Color.LemonChiffon,
            Color.Fuchsia, Color.Aqua, Color.Goldenrod, Color.DarkGray,
            // 64..67: PenColorEnum
            Color.White, Color.DimGray, Color.White, Color.Magenta,
            // 68..71: BrushColorEnum
            Color.FromArgb(220, 230, 230, 230), Color.FromArgb(220, 255, 230, 120), Color.Black, Color.Blue,
            // 72..77: SharedPen
            Color.Orange, Color.Red, Color.Yellow, Color.Yellow, Color.LimeGreen, Color.DeepSkyBlue,
            // 78..81: SharedBrush
            Color.Orange, Color.FromArgb(40, Color.Red), Color.FromArgb(40, Color.Yellow), Color.FromArgb(110, Color.Red),
            // 82..87: SharedBrushes
            Color.FromArgb(70, Color.Yellow), Color.FromArgb(50, Color.LimeGreen), Color.FromArgb(50, Color.DeepSkyBlue),
            Color.Yellow, Color.LimeGreen, Color.DeepSkyBlue,
            // 88..92: SharedGraphicalAttributes
            Color.FromArgb(170, 16, 16, 32), Color.Yellow, Color.FromArgb(150, 150, 150), Color.LightGray, Color.OrangeRed,
        };

        private static readonly Pen[] _pens = new Pen[_colors.Length];
        private static readonly Brush[] _brushes = new Brush[_colors.Length];
        private static readonly Pen _unknownPen = new Pen(Color.White);
        private static readonly Brush _unknownBrush = new SolidBrush(Color.White);

        /// <summary>The colour of a location; white for a location the palette does not have.</summary>
        public static Color GetColor(int location)
        {
            return location >= 0 && location < _colors.Length ? _colors[location] : Color.White;
        }

        public static Pen GetPen(int location)
        {
            if (location < 0 || location >= _colors.Length)
            {
                return _unknownPen;
            }
            lock (_pens)
            {
                return _pens[location] ?? (_pens[location] = new Pen(_colors[location]));
            }
        }

        public static Brush GetBrush(int location)
        {
            if (location < 0 || location >= _colors.Length)
            {
                return _unknownBrush;
            }
            lock (_brushes)
            {
                return _brushes[location] ?? (_brushes[location] = new SolidBrush(_colors[location]));
            }
        }
    }
}
