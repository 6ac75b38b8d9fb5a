using System;

namespace HostShare.Math
{
    /// <summary>
    /// Plane and map computations of the index work.
    /// </summary>
    public static class Mathf
    {
        /// <summary>
        /// Length of the line from (x1, y1) to (x2, y2).
        /// </summary>
        public static double LineDis(double x1, double y1, double x2, double y2)
        {
            return System.Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
        }

        /// <summary>
        /// Gauss-Krüger projection of latitude b and longitude l (degrees) on the CGCS2000
        /// ellipsoid, in the 3-degree zone of l: x northing, y easting with 500 km added (metres).
        /// </summary>
        public static void BlParaFift(double b, double l, out double x, out double y)
        {
            const double a = 6378137.0, f = 1 / 298.257222101;
            double e2 = f * (2 - f), ep2 = e2 / (1 - e2);
            double l0 = System.Math.Round(l / 3) * 3;
            double B = b * System.Math.PI / 180, dl = (l - l0) * System.Math.PI / 180;
            double sinB = System.Math.Sin(B), cosB = System.Math.Cos(B), t = System.Math.Tan(B);
            double n = a / System.Math.Sqrt(1 - e2 * sinB * sinB), eta2 = ep2 * cosB * cosB, m = dl * cosB;
            // Meridian arc length from the equator to B.
            double e4 = e2 * e2, e6 = e4 * e2;
            double arc = a * ((1 - e2 / 4 - 3 * e4 / 64 - 5 * e6 / 256) * B - (3 * e2 / 8 + 3 * e4 / 32 + 45 * e6 / 1024) * System.Math.Sin(2 * B)
                              + (15 * e4 / 256 + 45 * e6 / 1024) * System.Math.Sin(4 * B) - 35 * e6 / 3072 * System.Math.Sin(6 * B));
            x = arc + n * t * (m * m / 2 + (5 - t * t + 9 * eta2 + 4 * eta2 * eta2) * System.Math.Pow(m, 4) / 24
                               + (61 - 58 * t * t + System.Math.Pow(t, 4)) * System.Math.Pow(m, 6) / 720);
            y = 500000 + n * (m + (1 - t * t + eta2) * System.Math.Pow(m, 3) / 6
                              + (5 - 18 * t * t + System.Math.Pow(t, 4) + 14 * eta2 - 58 * eta2 * t * t) * System.Math.Pow(m, 5) / 120);
        }
    }
}
