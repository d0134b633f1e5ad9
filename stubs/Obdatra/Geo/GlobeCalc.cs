// Stand-in for the suite's geographic types (Torrimex.Obdatra.Geo), written from the Radar application's calls.
using System;

namespace Torrimex.Obdatra.Geo
{
    /// <summary>The line along which a calculator measures: the rhumb line (loxodrome, constant course) under its several names, or the great circle.</summary>
    public enum Curve
    {
        Rhumb = 0,
        Loxodromic = Rhumb,
        LOXODROME = Rhumb,
        LoxodromeIterativeSolution = Rhumb,
        Ellipsoid = 1,
    }

    /// <summary>Course, length and travel between positions on the globe.</summary>
    public interface IGlobeCalc
    {
        /// <summary>The initial course from one position to another, in [0, 360).</summary>
        Angle Course(GlobePoint from, GlobePoint to);

        /// <summary>The length of the way from one position to another.</summary>
        Distance Length(GlobePoint from, GlobePoint to);

        /// <summary>The position reached from a position on a course after a distance.</summary>
        GlobePoint Travel(GlobePoint from, Angle course, Distance distance);
    }

    /// <summary>Globe calculations on a sphere of the earth's mean radius, along rhumb lines or great circles.</summary>
    public class GlobeCalc : IGlobeCalc
    {
        private const double EarthRadius = 6371008.8;
        private const double Tiny = 1e-12;

        private static readonly GlobeCalc _rhumb = new GlobeCalc(Curve.Rhumb);
        private static readonly GlobeCalc _greatCircle = new GlobeCalc(Curve.Ellipsoid);

        private readonly Curve _curve;

        private GlobeCalc(Curve curve)
        {
            _curve = curve;
        }

        /// <summary>The calculator along rhumb lines.</summary>
        public static GlobeCalc Instance()
        {
            return _rhumb;
        }

        public static GlobeCalc Instance(Curve curve)
        {
            return curve == Curve.Ellipsoid ? _greatCircle : _rhumb;
        }

        public Angle Course(GlobePoint from, GlobePoint to)
        {
            double lat1 = from.Lat.InRad;
            double lat2 = to.Lat.InRad;
            double dLon = LonDelta(from, to);
            double course;
            if (_curve == Curve.Ellipsoid)
            {
                course = Math.Atan2(Math.Sin(dLon) * Math.Cos(lat2),
                    Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(dLon));
            }
            else
            {
                course = Math.Atan2(dLon, MercatorDelta(lat1, lat2));
            }
            Angle a = Angle.Rad(course);
            a.To360();
            return a;
        }

        public Distance Length(GlobePoint from, GlobePoint to)
        {
            double lat1 = from.Lat.InRad;
            double lat2 = to.Lat.InRad;
            double dLon = LonDelta(from, to);
            double central;
            if (_curve == Curve.Ellipsoid)
            {
                double h = Math.Pow(Math.Sin((lat2 - lat1) / 2), 2)
                    + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin(dLon / 2), 2);
                central = 2 * Math.Asin(Math.Sqrt(Math.Min(1.0, h)));
            }
            else
            {
                double dLat = lat2 - lat1;
                double q = RhumbStretch(lat1, lat2);
                central = Math.Sqrt(dLat * dLat + q * q * dLon * dLon);
            }
            return Distance.Meters(central * EarthRadius);
        }

        public GlobePoint Travel(GlobePoint from, Angle course, Distance distance)
        {
            double lat1 = from.Lat.InRad;
            double lon1 = from.Lon.InRad;
            double theta = course.InRad;
            double delta = distance.InMeters / EarthRadius;
            double lat2;
            double lon2;
            if (_curve == Curve.Ellipsoid)
            {
                lat2 = Math.Asin(Math.Sin(lat1) * Math.Cos(delta) + Math.Cos(lat1) * Math.Sin(delta) * Math.Cos(theta));
                lon2 = lon1 + Math.Atan2(Math.Sin(theta) * Math.Sin(delta) * Math.Cos(lat1),
                    Math.Cos(delta) - Math.Sin(lat1) * Math.Sin(lat2));
            }
            else
            {
                lat2 = lat1 + delta * Math.Cos(theta);
                if (Math.Abs(lat2) > Math.PI / 2)
                {
                    lat2 = lat2 > 0 ? Math.PI - lat2 : -Math.PI - lat2;
                }
                double q = RhumbStretch(lat1, lat2);
                lon2 = lon1 + delta * Math.Sin(theta) / q;
            }
            Angle lon = Angle.Rad(lon2);
            lon.To180();
            return new GlobePoint(Angle.Rad(lat2), lon);
        }

        /// <summary>The difference of longitude from one point to the other, the short way round, in radians.</summary>
        private static double LonDelta(GlobePoint from, GlobePoint to)
        {
            Angle d = to.Lon - from.Lon;
            d.To180();
            return d.InRad;
        }

        /// <summary>The difference of the Mercator-stretched latitudes.</summary>
        private static double MercatorDelta(double lat1, double lat2)
        {
            return Math.Log(Math.Tan(Math.PI / 4 + lat2 / 2) / Math.Tan(Math.PI / 4 + lat1 / 2));
        }

        /// <summary>The ratio of the difference of latitude to the difference of stretched latitude (the cosine of the latitude on an east-west line).</summary>
        private static double RhumbStretch(double lat1, double lat2)
        {
            double dLat = lat2 - lat1;
            double dPsi = MercatorDelta(lat1, lat2);
            double q = Math.Abs(dPsi) > Tiny ? dLat / dPsi : Math.Cos(lat1);
            return Math.Abs(q) > Tiny ? q : Tiny;
        }
    }
}
