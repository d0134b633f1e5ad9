// Stand-in for the suite's geographic types (Torrimex.Obdatra.Geo), written from the Radar application's calls.
namespace Torrimex.Obdatra.Geo
{
    /// <summary>A span of time, kept in seconds.</summary>
    public struct Duration
    {
        private readonly double _seconds;

        private Duration(double seconds)
        {
            _seconds = seconds;
        }

        public static Duration Seconds(double seconds)
        {
            return new Duration(seconds);
        }

        public double InSeconds
        {
            get { return _seconds; }
        }

        public double InMinutes
        {
            get { return _seconds / 60.0; }
        }
    }
}
