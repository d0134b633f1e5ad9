// Stand-in for the suite's unit conversion (Torrimex.Obdatra.Common.UnitConversion), written from the Radar application's calls.
namespace Torrimex.Obdatra.Common.UnitConversion
{
    /// <summary>The unit in which a measurement (DistanceLarge, Distance, Bearing, ...) is shown.</summary>
    public interface IUnitConversionInformation
    {
        /// <summary>The unit's name: NauticalMiles, Kilometers, Miles, Meters or Degrees.</summary>
        string CurrentDisplayUnit { get; }

        /// <summary>The unit as written after a value: NM, km, mi, m or °.</summary>
        string CurrentDisplayUnitDisplayString { get; }

        /// <summary>A value in the invariant unit (metres, degrees) in the display unit.</summary>
        double ConvertFromInvariant(double value);
    }
}
