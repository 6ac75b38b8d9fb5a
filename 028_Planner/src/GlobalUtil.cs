using System;
using System.Collections.Generic;
using System.Linq;
using Component.GIS;

namespace Planner
{
    /// <summary>
    /// Where the free-line editor's width lines run: along a parallel for north-south strips
    /// (a point keeps its latitude) and along a meridian for east-west ones (it keeps its
    /// longitude); points on a line between two UTM points.
    /// </summary>
    public static class GlobalUtil
    {
        /// <summary> Latitude at longitude lng on the width line through latitude lat. </summary>
        public static double GetLatByLonAndRimX(double lng, double lat) => lat;

        /// <summary> Longitude at latitude lat on the width line through longitude lng. </summary>
        public static double GetLatByLonAndRimY(double lng, double lat) => lng;

        /// <summary> The point at easting x and northing y, in the zone of the edge. </summary>
        public static UTMPos GetUtmPosByUtmX(double x, double y, List<UTMPos> edge) => new UTMPos(x, y, edge.FirstOrDefault().Zone);

        /// <summary> The point at northing y and easting x, in the zone of the edge. </summary>
        public static UTMPos GetUtmPosByUtmY(double y, double x, List<UTMPos> edge) => new UTMPos(x, y, edge.FirstOrDefault().Zone);

        /// <summary>
        /// Points from from toward to, one every step metres along X (axis 2) or Y (axis 1);
        /// to itself is left out.
        /// </summary>
        public static List<UTMPos> GetUtmPosLine(UTMPos from, UTMPos to, int axis, double step)
        {
            var span = Math.Abs(axis == 2 ? to.X - from.X : to.Y - from.Y);
            var count = step > 0 ? (int)Math.Ceiling(span / step) : 1;
            return Enumerable.Range(0, Math.Max(count, 1))
                .Select(i => new UTMPos(from.X + (to.X - from.X) * i / Math.Max(count, 1), from.Y + (to.Y - from.Y) * i / Math.Max(count, 1), from.Zone))
                .ToList();
        }
    }
}
