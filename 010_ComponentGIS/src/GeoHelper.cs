using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Component.GIS
{
    public static partial class GeoHelper
    {
        /// <summary>True when the file at path is there to be read.</summary>
        public static bool IsValiable(string path)
        {
            return File.Exists(path);
        }

        /// <summary>Centroid of the points, in the first point's zone, at their mean altitude.</summary>
        public static UTMPos Centroid3D(this UTMPos[] points)
        {
            var zone = points[0].Zone;
            var list = points.Select(p => p.Zone == zone ? p : p.ToUTM(zone)).ToList();
            return new UTMPos(list.Average(p => p.X), list.Average(p => p.Y), zone) { Alt = list.Average(p => p.Alt) };
        }

        /// <summary>
        /// The point of pts nearest to pos and its distance in metres, horizontal only when
        /// twoDimension is set. An empty collection gives no point and an infinite range.
        /// </summary>
        public static (AbsPos pos, double Range) ClosestPoint(this ICollection<AbsPos> pts, AbsPos pos, bool twoDimension)
        {
            (AbsPos pos, double Range) best = (null, double.PositiveInfinity);
            foreach (var p in pts)
            {
                var d = twoDimension ? Fun.GetDist(p.SurfacePos, pos.SurfacePos) : Fun.GetDist(p, pos);
                if (d < best.Range)
                    best = (p, d);
            }
            return best;
        }

        /// <summary>Where a run of lines is entered: the start of its first line (none when empty).</summary>
        public static List<AbsPos> EntryPoint(this IEnumerable<Linelatlng> lines)
        {
            return lines.Take(1).Select(l => l.Start).ToList();
        }

        /// <summary>Where a run of lines is left: the end of its last line (none when empty).</summary>
        public static List<AbsPos> ExitPoint(this IEnumerable<Linelatlng> lines)
        {
            return lines.Reverse().Take(1).Select(l => l.End).ToList();
        }
    }
}
