using System.Data;
using System.Linq;
using Component.Survey;

namespace Planner
{
    public static class RenderHelper
    {
        /// <summary>
        /// One row per task line (number, length in the shown unit, height, time at the cruise
        /// speed in s) and a total row; without lines only the total.
        /// </summary>
        public static DataTable GetLineInfoForMulticopter(PlanTask task, FlightParam param)
        {
            var dt = new DataTable("LineInfo");
            dt.Columns.Add("序号", typeof(string));
            dt.Columns.Add($"长度({Resource.Measure})", typeof(double));
            dt.Columns.Add("高度(m)", typeof(double));
            dt.Columns.Add("时间(s)", typeof(double));
            var lines = task.TaskLines ?? Enumerable.Empty<TaskLine>().ToList();
            double Time(double length) => param.Speed > 0 ? System.Math.Round(length / param.Speed, 1) : 0;
            for (var i = 0; i < lines.Count; i++)
                dt.Rows.Add((i + 1).ToString(), System.Math.Round(Resource.ToLength(lines[i].DistFlatM), 1), lines[i].Alt, Time(lines[i].DistFlatM));
            var total = lines.Sum(l => l.DistFlatM);
            dt.Rows.Add("合计", System.Math.Round(Resource.ToLength(total), 1), lines.Count > 0 ? lines.Max(l => l.Alt) : 0, Time(total));
            return dt;
        }
    }
}
