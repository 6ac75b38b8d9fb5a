using System;
using System.Collections.Generic;
using System.Linq;

namespace Component.GIS
{
    /// <summary>
    /// Survey design figures used by the route planner's task settings.
    /// </summary>
    public static partial class GeoHelper
    {
        /// <summary>
        /// Design flying height (whole metres, rounded down): the height at which a camera that
        /// sees gsd metres of ground per pixel for each metre of height gives a ground resolution
        /// of resolution metres. 0 for a camera without that figure.
        /// </summary>
        public static int GetDesignAlt(double gsd, float resolution)
        {
            return gsd > 0 ? (int)Math.Floor(resolution / gsd + 1e-9) : 0;
        }

        /// <summary>
        /// Ground resolution (m) a map of scale 1:scale asks for: 1:500 gives 0.05, 1:2000 gives 0.2.
        /// </summary>
        public static double GetResolution(int scale)
        {
            return scale / 10000.0;
        }

        /// <summary>
        /// How many times the map precision mapPrec holds the camera's ground resolution gsd (both
        /// per metre of height), rounded up; 0 when either is not set.
        /// </summary>
        public static int GetVoyageStripe(double gsd, float mapPrec)
        {
            return gsd > 0 && mapPrec > 0 ? (int)Math.Ceiling(mapPrec / gsd - 1e-9) : 0;
        }

        /// <summary>
        /// Width (m) of the ground a horizontal view angle hView (degrees) covers from distance
        /// metres: 2·distance·tan(hView/2).
        /// </summary>
        public static double GetVideoWidth(double hView, double distance)
        {
            return 2 * distance * Math.Tan(hView * Math.PI / 360);
        }

        /// <summary>
        /// Joins two areas by their bounding rectangles in UTM zone (0: the zone of a's first
        /// corner): the corners (SW, SE, NE, NW) of the rectangle holding both when they overlap
        /// or touch, null when they lie apart or either has no corners.
        /// </summary>
        public static List<AbsPos> JoinRectToRect(List<AbsPos> a, List<AbsPos> b, int zone)
        {
            if (a == null || b == null || a.Count == 0 || b.Count == 0)
                return null;
            if (zone == 0)
                zone = UTMPos.GetZone(a[0]);
            var ua = UTMPos.ToUTM(a, zone);
            var ub = UTMPos.ToUTM(b, zone);
            if (ua.Min(p => p.X) > ub.Max(p => p.X) || ub.Min(p => p.X) > ua.Max(p => p.X) ||
                ua.Min(p => p.Y) > ub.Max(p => p.Y) || ub.Min(p => p.Y) > ua.Max(p => p.Y))
                return null;
            var all = ua.Concat(ub).ToList();
            double x0 = all.Min(p => p.X), x1 = all.Max(p => p.X), y0 = all.Min(p => p.Y), y1 = all.Max(p => p.Y);
            return new[] { (x0, y0), (x1, y0), (x1, y1), (x0, y1) }
                .Select(c => new UTMPos(c.Item1, c.Item2, zone).ToLLA()).ToList();
        }
    }
}
