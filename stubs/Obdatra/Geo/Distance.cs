// Stand-in for the suite's geographic types (Torrimex.Obdatra.Geo), written from the Radar application's calls.
namespace Torrimex.Obdatra.Geo
{
    /// <summary>A length, kept in metres. A value type: the callers change a copy's metres.</summary>
    public struct Distance
    {
        internal const double MetersPerNM = 1852.0;
        internal const double MetersPerKM = 1000.0;
        internal const double MetersPerSM = 1609.344;

        private double _meters;

        private Distance(double meters)
        {
            _meters = meters;
        }

        public static Distance Zero
        {
            get { return new Distance(0.0); }
        }

        public static Distance Meters(double meters)
        {
            return new Distance(meters);
        }

        public static Distance NM(double nauticalMiles)
        {
            return new Distance(nauticalMiles * MetersPerNM);
        }

        public static Distance KM(double kilometres)
        {
            return new Distance(kilometres * MetersPerKM);
        }

        public static Distance SM(double statuteMiles)
        {
            return new Distance(statuteMiles * MetersPerSM);
        }

        public double InMeters
        {
            get { return _meters; }
            set { _meters = value; }
        }

        public double InNM
        {
            get { return _meters / MetersPerNM; }
        }

        public double InKM
        {
            get { return _meters / MetersPerKM; }
        }

        public double InSM
        {
            get { return _meters / MetersPerSM; }
        }
    }
}
