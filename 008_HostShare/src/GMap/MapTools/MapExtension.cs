using System.Collections.Generic;
using System.Linq;
using Component.GIS;
using GMap.NET;

namespace HostShare.GMap.MapTools
{
    public static class MapExtension
    {
        public static AbsPos Pos(this PointLatLng p)
        {
            return new AbsPos(p.Lng, p.Lat);
        }

        /// <summary>
        /// The position on the UTM grid of its own zone.
        /// </summary>
        public static UTMPos UTM(this AbsPos p)
        {
            return UTMPos.ToUTM(p, UTMPos.GetZone(p));
        }

        /// <summary>
        /// Whether two edges of the closed outline cross (edges that share a corner do not count).
        /// </summary>
        public static bool IsSelfCross(this IEnumerable<UTMPos> points)
        {
            var pts = points.ToList();
            int n = pts.Count;
            for (int i = 0; i < n; i++)
                for (int j = i + 2; j < n; j++)
                {
                    if (i == 0 && j == n - 1)
                        continue;
                    if (Cross(pts[i], pts[(i + 1) % n], pts[j], pts[(j + 1) % n]))
                        return true;
                }
            return false;
        }

        private static bool Cross(UTMPos a, UTMPos b, UTMPos c, UTMPos d)
        {
            return Side(a, b, c) * Side(a, b, d) < 0 && Side(c, d, a) * Side(c, d, b) < 0;
        }

        private static double Side(UTMPos a, UTMPos b, UTMPos p)
        {
            return (b.Easting - a.Easting) * (p.Northing - a.Northing) - (b.Northing - a.Northing) * (p.Easting - a.Easting);
        }
    }
}
