using System;

namespace Torrimex.Navsuite.Geo
{
    /// <summary>
    /// An angle in degrees. To360 changes the angle itself, so callers that normalise a passed
    /// angle see the change.
    /// </summary>
    public class Angle
    {
        /// <summary>
        /// 2^31: the normalised int range spans the whole circle, so this many units make 180 degrees.
        /// </summary>
        private const double NrmHalfCircle = 2147483648.0;

        private double _Deg;

        public Angle(double deg)
        {
            _Deg = deg;
        }

        public double InDeg
        {
            get { return _Deg; }
        }

        /// <summary>
        /// The angle as a normalised int: -2^31 is -180 degrees and the range wraps round the circle.
        /// </summary>
        public int InNrm
        {
            get { return unchecked((int)(long)Math.Round(_Deg % 360.0 / 180.0 * NrmHalfCircle)); }
        }

        public static Angle Nrm(int nrm)
        {
            return new Angle(nrm / NrmHalfCircle * 180.0);
        }

        /// <summary>
        /// Normalises this angle in place to 0 (inclusive) to 360 degrees (exclusive).
        /// </summary>
        public void To360()
        {
            _Deg %= 360.0;
            if (_Deg < 0.0)
            {
                _Deg += 360.0;
            }
        }

        /// <summary>
        /// The signed turn from b to a, normalised to -180 (inclusive) to 180 degrees (exclusive).
        /// </summary>
        public static Angle operator -(Angle a, Angle b)
        {
            double d = (a._Deg - b._Deg) % 360.0;
            if (d >= 180.0)
            {
                d -= 360.0;
            }
            else if (d < -180.0)
            {
                d += 360.0;
            }
            return new Angle(d);
        }
    }
}
