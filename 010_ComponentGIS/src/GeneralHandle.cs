using System;

namespace Component.GIS
{
    public static class GeneralHandle
    {
        /// <summary>A coordinate in degrees is valid when it is a number within ±180.</summary>
        public static bool MyValidCoord(double value)
        {
            return !double.IsNaN(value) && Math.Abs(value) <= 180;
        }
    }
}
