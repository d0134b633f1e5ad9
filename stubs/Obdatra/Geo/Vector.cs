// Stand-in for the suite's geographic types (Torrimex.Obdatra.Geo), written from the Radar application's calls.
namespace Torrimex.Obdatra.Geo
{
    /// <summary>A motion over the globe: a course and a speed.</summary>
    public struct Vector
    {
        private readonly Angle _course;
        private readonly Speed _speed;

        public Vector(Angle course, Speed speed)
        {
            _course = course;
            _speed = speed;
        }

        public Angle Course
        {
            get { return _course; }
        }

        public Speed Speed
        {
            get { return _speed; }
        }
    }
}
