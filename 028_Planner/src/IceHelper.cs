/*
 * Turns degrees into radians: 180 degrees times pi over 180 gives pi.
 */
using System;

namespace Planner
{
    public static class IceHelper
    {
        public static double Degrees4Radian(double degrees) => degrees * Math.PI / 180;
    }
}
