// Stand-in for the suite's unit conversion (Torrimex.Obdatra.Common.UnitConversion), written from the Radar application's calls.
using System;

namespace Torrimex.Obdatra.Common.UnitConversion
{
    /// <summary>Conversions between the radar's byte levels (0-255) and percentages (0-100), and the degree symbol.</summary>
    public static class Conversion
    {
        public const string DegreesSymbol = "\u00B0";

        /// <summary>A level 0-255 as a whole percentage 0-100.</summary>
        public static float BytesToPercentage(this byte value)
        {
            return (float)Math.Round(value * 100.0 / 255.0);
        }

        /// <summary>A percentage 0-100 as the nearest level 0-255.</summary>
        public static byte PercentageToByte(double percentage)
        {
            double level = Math.Round(percentage * 255.0 / 100.0, MidpointRounding.AwayFromZero);
            return (byte)Math.Max(0.0, Math.Min(255.0, level));
        }
    }
}
