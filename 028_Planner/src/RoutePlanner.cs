using System;
using System.Collections.Generic;
using System.Linq;
using Component.GIS;

namespace Planner
{
    public static class RoutePlanner
    {
        /// <summary>
        /// A curved road from start to end bent toward c1 and c2 (a cubic Bézier curve), one point
        /// about every step metres, both ends included.
        /// </summary>
        public static List<UTMPos> PlanCurvRoadPointList(UTMPos start, UTMPos end, UTMPos c1, UTMPos c2, double step)
        {
            var count = step > 0 ? Math.Max(1, (int)Math.Ceiling(start.Distance(end) / step)) : 1;
            return Enumerable.Range(0, count + 1).Select(i =>
            {
                double t = (double)i / count, u = 1 - t;
                double a = u * u * u, b = 3 * u * u * t, c = 3 * u * t * t, d = t * t * t;
                return new UTMPos(a * start.X + b * c1.X + c * c2.X + d * end.X, a * start.Y + b * c1.Y + c * c2.Y + d * end.Y, start.Zone);
            }).ToList();
        }
    }
}
