using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using HostShare.GMap.MapUtils;

namespace GISView
{
    /// <summary>
    /// A guide point of a task: when it is due, its longitude (degree) and its x/y (the 24-bit
    /// values of its guide text). Add reads one row of the task panel's detail table, where each
    /// entry has its label in column 2i and its value in column 2i+1: the grid text "x+y[+x+y]"
    /// (column 31), the guide text "hh:hh:hh:hh:hh:hh:H:M:S" (column 39) and the guide point number
    /// (column 41).
    /// </summary>
    public class GuidePoint
    {
        public DateTime Time { get; set; }

        public double Lon { get; set; }

        public int X { get; set; }

        public int Y { get; set; }

        /// <summary>
        /// A row without a guide text or without a grid text adds nothing.
        /// </summary>
        public static void Add(List<GuidePoint> guidePoints, DataRow row, bool adjustDataIsVisible)
        {
            //导引点编号
            int.TryParse(row[41].ToString(), out var id);

            //_hLon 1h格式,,行列 日期 依据用户输入计算             
            var dt = row[39].ToString().Split(':');
            // Later steps read parts 0 through 8 of this text, so it needs at least nine
            // ':'-separated parts.
            if (dt.Length <= 1)
                return;
            double _hLon;
            int x, y;
            //x行 y列

            var gridParts = row[31].ToString().Split('+');

            // Only rows with no '+' are skipped. The paths below read up to four '+' parts of
            // this text as decimal ints.
            if (gridParts.Length <= 1)
                return;
            double t1, t2;
            // Visibility of SubInfoGrid picks the branch. When visible, the next active
            // navigation point is preferred and row[31] is the fallback. When hidden,
            // coordinates come straight from row[31].
            if (adjustDataIsVisible)
            {      
                // Takes the lowest-ID point on the selected line with LineState 1 and ID above
                // id. A failed TryParse leaves id at 0.
                var _point =PlanTaskUtil.FreeLine.PlanPmNavs.Where(p=>p.LineNo== PlanTaskUtil.FreeLine.SelectLineNo).Where(p => p.LineState == 1).Where(j => j.ID > id).OrderBy(j=>j.ID)
                    .FirstOrDefault();
                if(adjustDataIsVisible&&_point!=null)
                t1 = PlanTaskUtil.LocalToLatLon(_point.X, _point.Y).Lon;
                else
                     t1 = PlanTaskUtil.LocalToLatLon(int.Parse(gridParts[0]), int.Parse(gridParts[1])).Lon;

                // This compares the text, not the parsed id, so text that failed to parse does
                // not enter this branch.
                if (row[41].ToString() == "0")
                {
                    //导航点0需单独计算，以0*..和1*..找区分，以简偏差表格偏差计算
                    switch (row[31].ToString().Substring(0, 1))
                    {
                        // A leading '0' in row[31] takes the dispatch point's longitude
                        // instead of a second local point.
                        case "0":
                            t2 = CrtPlanBll.DevDispathPoint.Lon;//转换投影经度
                            break;
                        default:
                            // This is the same query as for t1, so when a point is found t1
                            // equals t2 and the midpoint is that point's longitude.
                            _point= PlanTaskUtil.FreeLine.PlanPmNavs.Where(p=>p.LineNo== PlanTaskUtil.FreeLine.SelectLineNo).Where(p => p.LineState == 1).Where(j => j.ID > id).OrderBy(j=>j.ID)
                                .FirstOrDefault();
                            if(adjustDataIsVisible&&_point!=null)
                            t2 = PlanTaskUtil.LocalToLatLon(_point.X, _point.Y).Lon;
                            else
                            t2 = PlanTaskUtil.LocalToLatLon(int.Parse(gridParts[2]), int.Parse(gridParts[3])).Lon;
                            break;
                    }

                    _hLon = (t1 + t2) / 2;
                    // The midpoint is rounded to 12 decimal places. For example, t1 = 116.1
                    // and t2 = 116.2 give 116.15000000000001, which rounds to 116.15.
                    _hLon = Math.Round(_hLon, 12);

                    // Parts 0 to 2 (x) and 3 to 5 (y) are hex fields weighted 0x10000, 0x100 and
                    // 1. For example, "01", "02", "03" gives 0x010203 = 66051.
                    y = int.Parse(row[39].ToString().Split(':')[3], NumberStyles.AllowHexSpecifier) * 0x10000 +
                        int.Parse(row[39].ToString().Split(':')[4], NumberStyles.AllowHexSpecifier) * 0x100 +
                        int.Parse(row[39].ToString().Split(':')[5], NumberStyles.AllowHexSpecifier);
                    x = int.Parse(row[39].ToString().Split(':')[0], NumberStyles.AllowHexSpecifier) * 0x10000 +
                        int.Parse(row[39].ToString().Split(':')[1], NumberStyles.AllowHexSpecifier) * 0x100 +
                        int.Parse(row[39].ToString().Split(':')[2], NumberStyles.AllowHexSpecifier);
                }
                else
                {
                    _hLon = Math.Round(t1, 12);

                    y = int.Parse(row[39].ToString().Split(':')[3], NumberStyles.AllowHexSpecifier) * 0x10000 +
                        int.Parse(row[39].ToString().Split(':')[4], NumberStyles.AllowHexSpecifier) * 0x100 +
                        int.Parse(row[39].ToString().Split(':')[5], NumberStyles.AllowHexSpecifier);
                    x = int.Parse(row[39].ToString().Split(':')[0], NumberStyles.AllowHexSpecifier) * 0x10000 +
                        int.Parse(row[39].ToString().Split(':')[1], NumberStyles.AllowHexSpecifier) * 0x100 +
                        int.Parse(row[39].ToString().Split(':')[2], NumberStyles.AllowHexSpecifier);
                }
            }
            else
            {
                // When part 1 is 0, the second coordinate comes from part 2 and the text needs
                // three parts. For example, "5+0+7" uses (5, 7) while "5+6+7" uses (5, 6).
                _hLon = int.Parse(row[31].ToString().Split('+')[1]) == 0
                    ? Math.Round(PlanTaskUtil.LocalToLatLon(int.Parse(row[31].ToString().Split('+')[0]),
                        int.Parse(row[31].ToString().Split('+')[2])).Lon, 12)
                    : Math.Round(PlanTaskUtil.LocalToLatLon(int.Parse(row[31].ToString().Split('+')[0]),
                        int.Parse(row[31].ToString().Split('+')[1])).Lon, 12);
                y = int.Parse(row[39].ToString().Split(':')[3], NumberStyles.AllowHexSpecifier) * 0x10000 +
                    int.Parse(row[39].ToString().Split(':')[4], NumberStyles.AllowHexSpecifier) * 0x100 +
                    int.Parse(row[39].ToString().Split(':')[5], NumberStyles.AllowHexSpecifier);
                x = int.Parse(row[39].ToString().Split(':')[0], NumberStyles.AllowHexSpecifier) * 0x10000 +
                    int.Parse(row[39].ToString().Split(':')[1], NumberStyles.AllowHexSpecifier) * 0x100 +
                    int.Parse(
                        row[39].ToString().Split(':')[2],
                        NumberStyles.AllowHexSpecifier);
            }

            // Parts 6 to 8 are rejoined as a time of day, e.g. "7:18:04". DateTime.Parse gives
            // that time on the current date.
            ComponentUtil.PlanTaskGPoint2?.Invoke(
                guidePoints,
                DateTime.Parse(row[39].ToString().Split(':')[6] + ":" + row[39].ToString().Split(':')[7] + ":" +
                               row[39].ToString().Split(':')[8]),
                _hLon, x, y);
        }
    }
}
