using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Component.GIS;
using Component.Survey;

namespace Planner
{
    /// <summary>
    /// Conversions of the free-line editor: positions from longitude and latitude, points and
    /// records of a free line, legs between nodes, and the outline where two strips overlap.
    /// </summary>
    public static class ConvertUtil
    {
        public static AbsPos ToBdPos(string lng, string lat) => new AbsPos(lng.ToDouble(), lat.ToDouble());

        public static AbsPos ToBdPos(double lng, double lat) => new AbsPos(lng, lat);

        public static AbsPos ToBdPos(AbsPos pos) => pos.GetLatLngPos();

        /// <summary> The position as a node (a copy with its height). </summary>
        public static AbsPos ToPos(this AbsPos pos) => pos.GetLatLngPos();

        /// <summary>
        /// A free-line point numbered sn at pos, with its collector type, work type, height and
        /// hover time (Dom "WorkType", "Alt", "Hover").
        /// </summary>
        public static TaskCmd CreateTaskCmd(int sn, UTMPos pos, int collectorType, string workType, string alt, string hover)
        {
            var cmd = new TaskCmd(sn, CmdAction.WayPoint, pos.ToLLA()) { CollectorType = collectorType };
            cmd.Dom["WorkType"] = workType;
            cmd.Dom["Alt"] = alt;
            cmd.Dom["Hover"] = hover;
            return cmd;
        }

        /// <summary> The record of an added point: "lng;lat;pitch;hover;NS|EW" (EW for east-west strips). </summary>
        public static string FormatFreeLineFiled(double lat, double lng, string pitch, string hover, bool eastWest) =>
            string.Format(CultureInfo.InvariantCulture, "{0:F7};{1:F7};{2};{3};{4}", lng, lat, pitch, hover, eastWest ? "EW" : "NS");

        /// <summary> The legs between successive positions. </summary>
        public static List<NavPoint> ConvertPos(List<AbsPos> positions) =>
            positions.Zip(positions.Skip(1), (a, b) => new NavPoint { Prev = a, End = b }).ToList();

        /// <summary>
        /// The outline where the strip at an added point overlaps the next: along its start edge,
        /// the curve to the width line, back along the end edge and the curve from it. A corner on
        /// the added rim or the new width line marks its side as a rim.
        /// </summary>
        public static FreeLineOverlap CreateOverlapFreeLine(List<UTMPos> edge, List<UTMPos> edEnds, double nbAdd, double nbEnd,
            double wideAdd, double wideEnd, List<UTMPos> edgeStr, List<UTMPos> edgeEnd, double kAdd, double kEnd,
            List<UTMPos> addRim, List<UTMPos> path, List<UTMPos> temPoints, List<UTMPos> nRime)
        {
            var overlap = new FreeLineOverlap();
            overlap.Vertex.AddRange(edgeStr.Concat(temPoints).Concat(Enumerable.Reverse(edgeEnd)).Concat(Enumerable.Reverse(path)));
            overlap.Rim.AddRange(overlap.Vertex.Select(v => addRim.Contains(v) || nRime.Contains(v)));
            return overlap;
        }
    }
}
