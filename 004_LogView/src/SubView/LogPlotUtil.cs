using System;
using System.Data;
using System.Linq;
using SciChart.Charting.Model.DataSeries;

namespace LogView.SubView
{
    /// <summary>
    /// The plot's series names and the alignment of its visible time range.
    /// </summary>
    public static class LogPlotUtil
    {
        public static string GetSeriesName(object name, out int colIndex)
        {
            // Splits "name#3" into "name" and column 3; with no '#', or a column that is not a
            // number, the column is 0.
            var s = name.ToString().Split(new[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
            colIndex = 0;
            if (s.Length == 2)
            {
                int.TryParse(s[1], out colIndex);
            }
            return s[0];
        }

        /// <summary>
        /// The time a log's Ts counts from (the Utc of Ts 0) and the Utc of its last record.
        /// </summary>
        public static void LogTimeRange(DataTable dt, out DateTime first, out DateTime end)
        {
            var rows = dt.Rows.Cast<DataRow>().ToArray();
            first = rows.Min(r => ((DateTime)r["Utc"]).AddSeconds(-(double)r["Ts"]));
            end = rows.Max(r => (DateTime)r["Utc"]);
        }

        /// <summary>
        /// Fills a field's series ("table#column") from the loaded log: X each record's time in
        /// seconds from first, as the view's time axis counts, Y that column's value.
        /// </summary>
        public static void FillSeries(XyDataSeries<double, double> series, DataSet log, DateTime first)
        {
            var name = GetSeriesName(series.SeriesName, out var colIndex);
            var table = log?.Tables[name];
            if (table == null) return;
            foreach (DataRow row in table.Rows)
                if (row[colIndex] is double y) series.Append(((DateTime)row["Utc"] - first).TotalSeconds, y);
        }

        public static void AlignRange(ref DateTime start, ref DateTime stop)
        {
            var span = stop - start;
            // A span of one second or less is widened by half a second on each side instead of
            // being aligned to steps.
            if (span.TotalSeconds <= 1)
            {
                start = start.AddSeconds(-0.5);
                stop = stop.AddSeconds(0.5);
            }
            else
            {
                // The step is chosen so the span gives at most about 20 steps. For example, 95 s
                // gives floor(95/20) + 1 = 5 s. Steps count from MLogTimeBase on start's day.
                var dsec = Math.Floor(span.TotalSeconds / 20) + 1;
                var dt = start.Date.Add(SystemParams.MLogTimeBase)
                    .AddSeconds(Math.Floor((start.TimeOfDay - SystemParams.MLogTimeBase).TotalSeconds / dsec) * dsec);
                start = dt;
                var span2 = stop - dt;
                dsec = Math.Floor(span2.TotalSeconds / 20) + 1;
                dt = dt.AddSeconds(Math.Floor(span2.TotalSeconds / dsec) * dsec)
                       .AddSeconds(dsec) +
                   (dt.TimeOfDay.Milliseconds > 0 ? new TimeSpan(1, 0, 0, 0) : TimeSpan.Zero);
                stop = dt;
            }
        }
    }
}
