/*
 * Value types that each hold distance, speed, depth or duration in one fixed base unit and are
 * built only through named factories that convert from the given unit, plus a course-and-speed
 * pair; Speed can also convert back to knots.
 */
namespace Torrimex.Navsuite.Geo
{
    /// <summary>
    /// A distance, held in metres.
    /// </summary>
    public struct Distance
    {
        private const double MetersPerNM = 1852.0;
        private readonly double _Meters;

        /// <summary>
        /// Private so callers must name the unit through NM; a default Distance still holds 0
        /// metres.
        /// </summary>
        private Distance(double meters)
        {
            _Meters = meters;
        }

        public static Distance NM(double nm)
        {
            // Example: NM(0.5) holds 0.5 × 1852 = 926 metres.
            return new Distance(nm * MetersPerNM);
        }

        public double InMeters
        {
            get { return _Meters; }
        }
    }

    /// <summary>
    /// A speed, held in metres per second.
    /// </summary>
    public struct Speed
    {
        /// <summary>
        /// A knot is 1852 m per hour, so this is about 0.5144 m/s; Knots(8.0) stores about 4.115
        /// m/s, and InKnots divides by the same factor to give 8.0 back.
        /// </summary>
        private const double MetersPerSecondPerKnot = 1852.0 / 3600.0;
        private readonly double _MetersPerSecond;

        private Speed(double metersPerSecond)
        {
            _MetersPerSecond = metersPerSecond;
        }

        public static Speed Knots(double knots)
        {
            return new Speed(knots * MetersPerSecondPerKnot);
        }

        public double InMetersPerSecond
        {
            get { return _MetersPerSecond; }
        }

        public double InKnots
        {
            get { return _MetersPerSecond / MetersPerSecondPerKnot; }
        }
    }

    /// <summary>
    /// A depth, held in metres.
    /// </summary>
    public struct Depth
    {
        private readonly double _Meters;

        private Depth(double meters)
        {
            _Meters = meters;
        }

        public static Depth Meters(double meters)
        {
            return new Depth(meters);
        }

        public double InMeters
        {
            get { return _Meters; }
        }
    }

    /// <summary>
    /// A span of time, held in minutes.
    /// </summary>
    public struct Duration
    {
        private readonly double _Minutes;

        private Duration(double minutes)
        {
            _Minutes = minutes;
        }

        public static Duration Minutes(double minutes)
        {
            return new Duration(minutes);
        }

        public double InMinutes
        {
            get { return _Minutes; }
        }
    }

    /// <summary>
    /// A course and speed.
    /// </summary>
    public class Vector
    {
        public Vector(Angle course, Speed speed)
        {
            // Course keeps the given Angle object itself, so calling Angle.To360 on it elsewhere
            // also changes this vector's course.
            Course = course;
            Speed = speed;
        }

        public Angle Course { get; private set; }

        public Speed Speed { get; private set; }
    }
}
