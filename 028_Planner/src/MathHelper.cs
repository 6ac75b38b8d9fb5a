using System;

namespace Planner
{
    public static class MathHelper
    {
        /// <summary>
        /// Angle (degrees) between the views of two successive photos seen from the ground: the
        /// frame length px (mm) at focal length focus (mm) covers alt·px/focus metres, of which
        /// overlapX % is shared, and the base between the photos subtends this angle from alt.
        /// 0 without a height or focal length.
        /// </summary>
        public static double CalAngleC(double alt, float focus, double overlapX, double px)
        {
            if (alt <= 0 || focus <= 0)
                return 0;
            var baseLength = alt * px / focus * (1 - overlapX / 100);
            return 2 * Math.Atan(baseLength / 2 / alt) * 180 / Math.PI;
        }
    }
}
