// Stand-in for the suite's unit conversion (Torrimex.Obdatra.Common.UnitConversion), written from the Radar application's calls.
using System;
using System.Configuration;

namespace Torrimex.Obdatra.Common.UnitConversion
{
    /// <summary>A display unit: its name, its symbol, and how many invariant units (metres, degrees) make one.</summary>
    internal sealed class UnitInfo : IUnitConversionInformation
    {
        private readonly double _invariantPerUnit;

        private UnitInfo(string name, string symbol, double invariantPerUnit)
        {
            CurrentDisplayUnit = name;
            CurrentDisplayUnitDisplayString = symbol;
            _invariantPerUnit = invariantPerUnit;
        }

        public string CurrentDisplayUnit { get; private set; }

        public string CurrentDisplayUnitDisplayString { get; private set; }

        public double ConvertFromInvariant(double value)
        {
            return value / _invariantPerUnit;
        }

        public static readonly UnitInfo Degrees = new UnitInfo("Degrees", "\u00B0", 1.0);

        private static readonly UnitInfo[] _distanceUnits =
        {
            new UnitInfo("NauticalMiles", "NM", 1852.0),
            new UnitInfo("Kilometers", "km", 1000.0),
            new UnitInfo("Miles", "mi", 1609.344),
            new UnitInfo("Meters", "m", 1.0),
        };

        /// <summary>
        /// The distance unit of a measurement: the one named by the host's setting "Units.&lt;measurement&gt;"
        /// (NauticalMiles, Kilometers, Miles or Meters), nautical miles when it names none.
        /// </summary>
        public static UnitInfo DistanceUnit(string measurement)
        {
            string name = ConfigurationManager.AppSettings["Units." + measurement];
            foreach (UnitInfo unit in _distanceUnits)
            {
                if (string.Equals(unit.CurrentDisplayUnit, name, StringComparison.OrdinalIgnoreCase))
                {
                    return unit;
                }
            }
            return _distanceUnits[0];
        }
    }
}
