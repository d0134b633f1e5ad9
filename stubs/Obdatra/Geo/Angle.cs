// Stand-in for the suite's geographic types (Torrimex.Obdatra.Geo), written from the Radar application's calls.
using System;

namespace Torrimex.Obdatra.Geo
{
    /// <summary>An angle in degrees. A value type: the callers copy an angle and then change the copy.</summary>
    public struct Angle
    {
        private double _deg;

        /// <summary>An angle of the given degrees.</summary>
        public Angle(double degrees)
        {
            _deg = degrees;
        }

        /// <summary>A latitude or longitude from whole degrees and minutes; positive is north or east, otherwise south or west.</summary>
        public Angle(int degrees, double minutes, bool positive)
        {
            double value = Math.Abs(degrees) + Math.Abs(minutes) / 60.0;
            _deg = positive ? value : -value;
        }

        public static Angle Zero
        {
            get { return new Angle(0.0); }
        }

        public static Angle Deg(double degrees)
        {
            return new Angle(degrees);
        }

        public double InDeg
        {
            get { return _deg; }
            set { _deg = value; }
        }

        internal double InRad
        {
            get { return _deg * Math.PI / 180.0; }
        }

        internal static Angle Rad(double radians)
        {
            return new Angle(radians * 180.0 / Math.PI);
        }

        /// <summary>Brings the angle into [0, 360).</summary>
        public void To360()
        {
            double d = _deg % 360.0;
            if (d < 0)
            {
                d += 360.0;
            }
            _deg = d >= 360.0 ? 0.0 : d;
        }

        /// <summary>Brings the angle into (-180, 180].</summary>
        public void To180()
        {
            To360();
            if (_deg > 180.0)
            {
                _deg -= 360.0;
            }
        }

        /// <summary>Turns the angle round by 180 degrees; an angle in (-180, 180] stays in that range.</summary>
        public void Opposite()
        {
            _deg = _deg > 0 ? _deg - 180.0 : _deg + 180.0;
        }

        /// <summary>The size of the smaller turn between two directions, in [0, 180].</summary>
        public static Angle Diff(Angle a, Angle b)
        {
            Angle d = new Angle(a._deg - b._deg);
            d.To180();
            return new Angle(Math.Abs(d._deg));
        }

        public static Angle operator +(Angle a, Angle b)
        {
            return new Angle(a._deg + b._deg);
        }

        public static Angle operator -(Angle a, Angle b)
        {
            return new Angle(a._deg - b._deg);
        }
    }
}
