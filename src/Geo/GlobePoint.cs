using System;

namespace Torrimex.Navsuite.Geo
{
    /// <summary>
    /// A position on the globe.
    /// </summary>
    public interface IPosition
    {
        Angle LatAngle { get; }
        Angle LonAngle { get; }
    }

    /// <summary>
    /// A position on the globe, held in degrees.
    /// </summary>
    public class GlobePoint : IPosition
    {
        private const double DegPerRad = 180.0 / Math.PI;

        /// <summary>
        /// The chart datum shift in degrees (latitude, longitude) that Shifted adds and Unshifted
        /// removes; zero unless the host sets one.
        /// </summary>
        public static double DatumShiftLatDeg = 0.0;
        public static double DatumShiftLonDeg = 0.0;

        private readonly double _LatDeg;
        private readonly double _LonDeg;

        public GlobePoint(double latRad, double lonRad)
        {
            _LatDeg = latRad * DegPerRad;
            _LonDeg = lonRad * DegPerRad;
        }

        public GlobePoint(Angle lat, Angle lon)
        {
            _LatDeg = lat.InDeg;
            _LonDeg = lon.InDeg;
        }

        public GlobePoint(IPosition pos)
            : this(pos.LatAngle, pos.LonAngle)
        {
        }

        public double LatDeg
        {
            get { return _LatDeg; }
        }

        public double LonDeg
        {
            get { return _LonDeg; }
        }

        public Angle LatAngle
        {
            get { return new Angle(_LatDeg); }
        }

        public Angle LonAngle
        {
            get { return new Angle(_LonDeg); }
        }

        /// <summary>
        /// The position on the chart's datum: the datum shift added.
        /// </summary>
        public GlobePoint Shifted()
        {
            return new GlobePoint(new Angle(_LatDeg + DatumShiftLatDeg), new Angle(_LonDeg + DatumShiftLonDeg));
        }

        /// <summary>
        /// The position back from the chart's datum: the datum shift removed.
        /// </summary>
        public GlobePoint Unshifted()
        {
            return new GlobePoint(new Angle(_LatDeg - DatumShiftLatDeg), new Angle(_LonDeg - DatumShiftLonDeg));
        }
    }
}
