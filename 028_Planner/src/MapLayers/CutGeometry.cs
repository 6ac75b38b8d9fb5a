using System.Collections.Generic;
using System.Linq;
using Component.GIS;
using Component.Survey;

namespace Planner.MapLayers
{
    /// <summary>
    /// The region cutter's geometry, in its plane (X latitude, Y longitude): the sides of an
    /// outline, where a cut line crosses them, and the crossings paired into cut lines.
    /// </summary>
    public static class CutGeometry
    {
        /// <summary> The sides of the closed outline, each from a point to the next. </summary>
        public static List<Linelatlng> ToLines(this IEnumerable<AbsLLPos> ring) =>
            Sides(ring.Select(p => new UTMPos(p.Lat, p.Lng)).ToList());

        public static List<Linelatlng> ToLines(this PlanRegion region) =>
            Sides(region.Points.Select(p => (UTMPos)p).ToList());

        /// <summary> The closed outline's corners on the map, back to the first. </summary>
        public static List<GMap.NET.PointLatLng> ToPointsLatLng(this IEnumerable<AbsLLPos> ring)
        {
            var points = ring.Select(p => (GMap.NET.PointLatLng)p).ToList();
            if (points.Count > 0)
                points.Add(points[0]);
            return points;
        }

        /// <summary>
        /// Each n crossings in turn (they are sorted along the outline) make a cut line from the
        /// first to the last; a group short of n is dropped.
        /// </summary>
        public static IEnumerable<Linelatlng> BuildPair(this List<Linelatlng> crossings, int n)
        {
            for (int i = 0; i + n <= crossings.Count; i += n)
                yield return new Linelatlng(crossings[i].P1, crossings[i + n - 1].P1);
        }

        /// <summary> The point on the map (X latitude, Y longitude). </summary>
        public static AbsLLPos InWhitchGis(this StudyPoint p) => new AbsLLPos(p.X, p.Y);

        public static void AddRange<T>(this ICollection<T> list, IEnumerable<T> items)
        {
            foreach (var item in items)
                list.Add(item);
        }

        private static List<Linelatlng> Sides(List<UTMPos> pts) =>
            pts.Select((p, i) => new Linelatlng(p, pts[(i + 1) % pts.Count])).ToList();
    }
}
