// Stand-in for the suite's geographic types (Torrimex.Obdatra.Geo), written from the Radar application's calls.
using System;
using System.Globalization;

namespace Torrimex.Obdatra.Geo
{
    /// <summary>Latitudes and longitudes written in degrees and minutes, as 37°02.009'S 174°40.876'E.</summary>
    internal static class PositionText
    {
        public static string Latitude(double degrees, IFormatProvider culture)
        {
            return Text(degrees, "00", degrees < 0 ? 'S' : 'N', culture);
        }

        public static string Longitude(double degrees, IFormatProvider culture)
        {
            Angle a = Angle.Deg(degrees);
            a.To180();
            return Text(a.InDeg, "000", a.InDeg < 0 ? 'W' : 'E', culture);
        }

        private static string Text(double degrees, string degreeFormat, char hemisphere, IFormatProvider culture)
        {
            long thousandthsOfMinute = (long)Math.Round(Math.Abs(degrees) * 60000.0);
            long whole = thousandthsOfMinute / 60000;
            double minutes = (thousandthsOfMinute % 60000) / 1000.0;
            return whole.ToString(degreeFormat, culture) + "\u00B0" + minutes.ToString("00.000", culture) + "'" + hemisphere;
        }
    }
}
