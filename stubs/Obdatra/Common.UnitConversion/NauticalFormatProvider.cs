// Stand-in for the suite's unit conversion (Torrimex.Obdatra.Common.UnitConversion), written from the Radar application's calls.
using System;
using System.Globalization;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.Common.UnitConversion
{
    /// <summary>
    /// Formats nautical values given in invariant units (metres, degrees) with "ns." formats:
    /// ns.&lt;Measurement&gt;[.&lt;options&gt;][[&lt;number format&gt;]], for example {0:ns.DistanceLarge.+u[0.00]}.
    /// Measurements: DistanceLarge and Distance (shown in the unit that GetUnitInfo reports), Bearing (0-360),
    /// BearingRel (-180 to 180, or 0-360 with the option 360), Latitude and Longitude (degrees and minutes).
    /// The option +u writes the unit after the value; Var (a bearing true or magnetic as the user chose) shows it true,
    /// as no magnetic variation is known here. "ns.X" alone writes the value with its unit in the default number format.
    /// Other formats are passed on to the value itself.
    /// </summary>
    public sealed class NauticalFormatProvider : IFormatProvider, ICustomFormatter
    {
        private const string Prefix = "ns.";

        private static readonly NauticalFormatProvider _instance = new NauticalFormatProvider();

        private NauticalFormatProvider()
        {
        }

        public static NauticalFormatProvider Instance
        {
            get { return _instance; }
        }

        /// <summary>The display unit of a measurement.</summary>
        public IUnitConversionInformation GetUnitInfo(string measurement)
        {
            switch (measurement)
            {
                case "DistanceLarge":
                case "Distance":
                    return UnitInfo.DistanceUnit(measurement);
                case "Bearing":
                case "BearingRel":
                case "Latitude":
                case "Longitude":
                    return UnitInfo.Degrees;
                default:
                    throw new ArgumentException("Unknown measurement: " + measurement, "measurement");
            }
        }

        /// <summary>The composite format ({0:ns.DistanceLarge.+u[...]}) for a distance in metres, with fewer decimals the longer it is.</summary>
        public static string DistFmt(double meters)
        {
            double shown = Math.Abs(_instance.GetUnitInfo("DistanceLarge").ConvertFromInvariant(meters));
            string number = shown < 1.0 ? "0.000" : shown < 10.0 ? "0.00" : "0.0";
            return "{0:" + Prefix + "DistanceLarge.+u[" + number + "]}";
        }

        public object GetFormat(Type formatType)
        {
            return formatType == typeof(ICustomFormatter) ? this : null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            if (format == null || !format.StartsWith(Prefix, StringComparison.Ordinal) || arg == null)
            {
                var formattable = arg as IFormattable;
                return formattable != null ? formattable.ToString(format, culture) : Convert.ToString(arg, culture);
            }

            string spec = format.Substring(Prefix.Length);
            string number = null;
            int bracket = spec.IndexOf('[');
            if (bracket >= 0)
            {
                int close = spec.IndexOf(']', bracket);
                if (close < 0)
                {
                    throw new FormatException("Unclosed number format in " + format);
                }
                number = spec.Substring(bracket + 1, close - bracket - 1);
                spec = spec.Substring(0, bracket);
            }
            int dot = spec.IndexOf('.');
            string measurement = dot >= 0 ? spec.Substring(0, dot) : spec;
            string options = dot >= 0 ? spec.Substring(dot + 1) : null;
            bool withUnit = options == null || options.Contains("+u");
            double value = Convert.ToDouble(arg, CultureInfo.InvariantCulture);

            switch (measurement)
            {
                case "DistanceLarge":
                case "Distance":
                    return Distance(measurement, value, number ?? "0.00", withUnit, culture);
                case "Bearing":
                    return Bearing(value, false, number ?? "000.0", withUnit, culture);
                case "BearingRel":
                    return Bearing(value, options == null || !options.Contains("360"), number ?? "000.0", withUnit, culture);
                case "Latitude":
                    return PositionText.Latitude(value, culture);
                case "Longitude":
                    return PositionText.Longitude(value, culture);
                default:
                    throw new FormatException("Unknown measurement in " + format);
            }
        }

        private string Distance(string measurement, double meters, string number, bool withUnit, CultureInfo culture)
        {
            IUnitConversionInformation unit = GetUnitInfo(measurement);
            string text = unit.ConvertFromInvariant(meters).ToString(number, culture);
            return withUnit ? text + " " + unit.CurrentDisplayUnitDisplayString : text;
        }

        private static string Bearing(double degrees, bool signed, string number, bool withUnit, CultureInfo culture)
        {
            Angle a = Angle.Deg(degrees);
            if (signed)
            {
                a.To180();
            }
            else
            {
                a.To360();
            }
            string text = a.InDeg.ToString(number, culture);
            if (!signed && Math.Abs(double.Parse(text, culture) - 360.0) < 1e-9)
            {
                // a bearing that rounds up to 360 is shown as 0
                text = 0.0.ToString(number, culture);
            }
            return withUnit ? text + UnitInfo.Degrees.CurrentDisplayUnitDisplayString : text;
        }
    }
}
