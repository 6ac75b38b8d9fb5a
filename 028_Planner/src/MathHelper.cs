using System;
using Component.GIS;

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

        /// <summary>
        /// Direction of the line from start to end against the UTM X axis (degrees, -90 to 90;
        /// 90 for a line along Y).
        /// </summary>
        public static double GetKRByStartEnd(UTMPos start, UTMPos end)
        {
            var dx = end.X - start.X;
            return dx == 0 ? 90 : Math.Atan((end.Y - start.Y) / dx) * 180 / Math.PI;
        }
    }
}
