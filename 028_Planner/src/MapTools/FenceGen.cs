using System.Collections.Generic;
using System.Linq;
using Component.GIS;

namespace Planner.MapTools
{
    /// <summary>
    /// The grid splitter's mesh: the sides of a closed outline, and the middle of a mesh.
    /// </summary>
    public static class FenceGen
    {
        public static List<Linelatlng> Mesh(List<UTMPos> points) =>
            points.Select((p, i) => new Linelatlng(p, points[(i + 1) % points.Count])).ToList();

        /// <summary> The mean of the lines' ends, in the zone of the first. </summary>
        public static UTMPos toutmpos(List<Linelatlng> lines)
        {
            var ends = lines.SelectMany(l => new[] { l.P1, l.P2.Zone == l.P1.Zone ? l.P2 : l.P2.ToUTM(l.P1.Zone) }).ToList();
            return new UTMPos(ends.Average(p => p.X), ends.Average(p => p.Y), lines[0].P1.Zone);
        }
    }
}
