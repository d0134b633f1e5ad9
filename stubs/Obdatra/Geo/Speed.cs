// Stand-in for the suite's geographic types (Torrimex.Obdatra.Geo), written from the Radar application's calls.
namespace Torrimex.Obdatra.Geo
{
    /// <summary>A speed, kept in metres per second.</summary>
    public struct Speed
    {
        private const double MetersPerSecondPerKnot = Distance.MetersPerNM / 3600.0;

        private readonly double _metersPerSecond;

        private Speed(double metersPerSecond)
        {
            _metersPerSecond = metersPerSecond;
        }

        public static Speed Knots(double knots)
        {
            return new Speed(knots * MetersPerSecondPerKnot);
        }

        public double InMetersPerSecond
        {
            get { return _metersPerSecond; }
        }

        public double InKnots
        {
            get { return _metersPerSecond / MetersPerSecondPerKnot; }
        }
    }
}
