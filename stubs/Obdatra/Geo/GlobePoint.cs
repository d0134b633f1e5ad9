// Stand-in for the suite's geographic types (Torrimex.Obdatra.Geo), written from the Radar application's calls.
namespace Torrimex.Obdatra.Geo
{
    /// <summary>A position on the globe: latitude (north positive) and longitude (east positive).</summary>
    public struct GlobePoint
    {
        private readonly Angle _lat;
        private readonly Angle _lon;

        public GlobePoint(Angle lat, Angle lon)
        {
            _lat = lat;
            _lon = lon;
        }

        /// <summary>The point at latitude 0, longitude 0, which the suite uses for "no position".</summary>
        public static GlobePoint Zero
        {
            get { return new GlobePoint(Angle.Zero, Angle.Zero); }
        }

        public Angle Lat
        {
            get { return _lat; }
        }

        public Angle Lon
        {
            get { return _lon; }
        }

        public double LatDeg
        {
            get { return _lat.InDeg; }
        }

        public double LonDeg
        {
            get { return _lon.InDeg; }
        }

        public bool IsZero
        {
            get { return _lat.InDeg == 0.0 && _lon.InDeg == 0.0; }
        }

        public bool ExactlyEquals(GlobePoint other)
        {
            return _lat.InDeg == other._lat.InDeg && _lon.InDeg == other._lon.InDeg;
        }

        /// <summary>The position in degrees and minutes, as 37°02.009'S 174°40.876'E.</summary>
        public override string ToString()
        {
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            return PositionText.Latitude(LatDeg, culture) + " " + PositionText.Longitude(LonDeg, culture);
        }
    }
}
