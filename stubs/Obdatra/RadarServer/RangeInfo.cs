// Stand-in for the suite's radar range helpers (Torrimex.Obdatra.RadarServer), written from the Radar application's calls.
using System;
using System.Globalization;
using Torrimex.Obdatra.Common.UnitConversion;

namespace Torrimex.Obdatra.RadarServer
{
    /// <summary>
    /// The range rings of a radar range and the texts of range and ring interval, in the unit of large distances.
    /// The interval is the range divided into the most rings (6 down to 3) that fall on whole 0.025ths of the unit
    /// (0.75 NM: 6 rings of 0.125 NM; 12 NM: 6 of 2 NM; 0.25 NM: 5 of 0.05 NM); otherwise 4 rings.
    /// </summary>
    public static class RangeInfo
    {
        private const double Step = 0.025;

        public static void GetRingsSettings(double rangeMeters, out int rings, out double intervalMeters)
        {
            IUnitConversionInformation unit = Unit();
            double range = unit.ConvertFromInvariant(rangeMeters);
            rings = 4;
            for (int count = 6; count >= 3; count--)
            {
                double steps = range / count / Step;
                if (steps >= 1.0 && Math.Abs(steps - Math.Round(steps)) < 1e-6)
                {
                    rings = count;
                    break;
                }
            }
            intervalMeters = rangeMeters / rings;
        }

        /// <summary>The distance between the rings of a range, in metres.</summary>
        public static double GetRingsInterval(double rangeMeters)
        {
            int rings;
            double interval;
            GetRingsSettings(rangeMeters, out rings, out interval);
            return interval;
        }

        /// <summary>The range as shown, for example "0.75 NM".</summary>
        public static string GetStrRange(double rangeMeters)
        {
            return Text(rangeMeters);
        }

        /// <summary>The ring interval of a range as shown, for example "0.125 NM".</summary>
        public static string GetStrInterval(double rangeMeters)
        {
            return Text(GetRingsInterval(rangeMeters));
        }

        private static string Text(double meters)
        {
            IUnitConversionInformation unit = Unit();
            return unit.ConvertFromInvariant(meters).ToString("#0.###", CultureInfo.CurrentCulture) + " " + unit.CurrentDisplayUnitDisplayString;
        }

        private static IUnitConversionInformation Unit()
        {
            return NauticalFormatProvider.Instance.GetUnitInfo("DistanceLarge");
        }
    }
}
