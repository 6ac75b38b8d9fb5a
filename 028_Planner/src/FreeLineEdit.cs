using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Component.GIS;
using Component.Survey;

namespace Planner
{
    /// <summary>
    /// Editing a free line: making one from a drawn path, putting a point beyond its ends, the node
    /// a width line is taken from, and the positions listed in the editor's table.
    /// </summary>
    public static class FreeLineEdit
    {
        /// <summary>
        /// A free line through the points (null for fewer than two): a node and a point (at the
        /// point's height) each, one leg from the first to the last. Its strips run north-south
        /// when it advances more along UTM X than along Y; it is increasing when it advances toward
        /// larger values.
        /// </summary>
        public static PlanFreeLine FromPath(List<AbsPos> points)
        {
            if (points.Count < 2)
                return null;
            var fl = new PlanFreeLine(null)
            {
                FreeNodes = points,
                FirstNode = points[0],
                EndNode = points[points.Count - 1],
                FreePoints = points.Select((p, i) => ConvertUtil.CreateTaskCmd(i + 1, p.GetUTMPos(), 0, null, p.Alt.ToString(CultureInfo.InvariantCulture), cfg.HoverTime.ToString(CultureInfo.InvariantCulture))).ToList(),
            };
            fl.NavPoints[0].Prev = fl.FirstNode;
            fl.NavPoints[0].End = fl.EndNode;
            var a = fl.FirstNode.GetUTMPos();
            var b = fl.EndNode.GetUTMPos().ToUTM(a.Zone);
            fl.IsNorthSouthDirection = Math.Abs(b.X - a.X) >= Math.Abs(b.Y - a.Y);
            fl.IsIncrement = fl.IsNorthSouthDirection ? b.X > a.X : b.Y > a.Y;
            return fl;
        }

        /// <summary>
        /// Puts addPos beyond the end of the line it lies past: toward the south (north-south
        /// strips) or the east (east-west strips) when side is true, the other way when null. The
        /// point becomes that end node, with its point, record and width (0), and a width line to
        /// val when the line has them.
        /// </summary>
        public static void EditSpecialCases(PlanFreeLine fl, double val, AbsPos addPos, bool? side)
        {
            var ns = fl.IsNorthSouthDirection;
            var toFirst = ns ? (side == true) == (fl.FirstNode.Lat < fl.EndNode.Lat)
                             : (side == true) == (fl.FirstNode.Lng > fl.EndNode.Lng);
            var u = addPos.GetUTMPos();
            var sn = fl.FreePoints.Count == 0 ? 1 : fl.FreePoints.Max(w => w.Sn) + 1;
            var cmd = ConvertUtil.CreateTaskCmd(sn, u, fl.CollectorType, fl.WorkType, "0", "0");
            var attach = ConvertUtil.FormatFreeLineFiled(addPos.Lat, addPos.Lng, "0", "0", !ns);
            var rim = new List<UTMPos> { u, ns ? new UTMPos(val, u.Y, u.Zone) : new UTMPos(u.X, val, u.Zone) };
            var at = toFirst ? 0 : fl.FreeNodes.Count;
            fl.FreeNodes.Insert(at, addPos);
            fl.FreePoints.Insert(toFirst ? 0 : fl.FreePoints.Count, cmd);
            fl.Attachs.Insert(toFirst ? 0 : fl.Attachs.Count, attach);
            if (fl.FreeRims.Count > 0)
                fl.FreeRims.Insert(toFirst ? 0 : fl.FreeRims.Count, rim);
            fl.NeedWide[addPos] = 0;
            if (toFirst)
            {
                fl.FirstNode = addPos;
                fl.NavPoints[0].Prev = addPos;
            }
            else
            {
                fl.EndNode = addPos;
                fl.NavPoints[fl.NavPoints.Count - 1].End = addPos;
            }
        }

        /// <summary>
        /// The width line at node index (null: the last node): its longitude and latitude, or the
        /// other way round for east-west strips (byLat).
        /// </summary>
        public static KeyValuePair<double, double> GetItemByNode(PlanFreeLine fl, int? index, bool byLat)
        {
            var node = fl.FreeNodes[index ?? fl.FreeNodes.Count - 1];
            return byLat ? new KeyValuePair<double, double>(node.Lat, node.Lng) : new KeyValuePair<double, double>(node.Lng, node.Lat);
        }

        /// <summary> The positions the table lists, in its order, at their heights. </summary>
        public static List<AbsPos> GetPosList(DataTable table) => table.Rows.Cast<DataRow>().Select(row =>
        {
            var pos = ConvertUtil.ToBdPos(row["经度"].ToString(), row["纬度"].ToString());
            pos.Alt = row["高度"].ToDouble();
            return pos;
        }).ToList();

        /// <summary> Whether two rows of the table stand at the same place; the editor then refuses to save. </summary>
        public static bool HasRepeatedPositions(DataTable table)
        {
            // The duplicate test relies on AbsPos equality and hashing: two rows with equal
            // positions leave the set smaller than the row count. An empty table passes with zero
            // entries on both sides.
            var sets = new HashSet<AbsPos>();
            foreach (var node in table.Rows)
            {
                var row = (DataRow)node;
                // Positions come from the longitude and latitude columns as text, longitude first.
                sets.Add(ConvertUtil.ToBdPos(row["经度"].ToString(), row["纬度"].ToString()));
            }

            return sets.Count != table.Rows.Count;
        }
    }
}
