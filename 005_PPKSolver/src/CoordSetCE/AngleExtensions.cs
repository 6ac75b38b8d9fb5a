/*
 * Converts an angle from radians to degrees; π radians gives 180.
 */
using System;

namespace CoordInterface
{
    public static class AngleExtensions
    {
        public static double ConvertRadianToDegree(this double radian)
        {
            return radian * 180.0 / Math.PI;
        }
    }
}
