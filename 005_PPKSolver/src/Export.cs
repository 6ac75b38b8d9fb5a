/*
 * Writes the selected rover's result lines to a CSV file, keeping only lines PPKHelper.ReadPos
 * accepts, so comments and other lines are dropped.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace PPKSolver
{
    public static class Export
    {
        /// <summary>Writes the selected rover's solution as a CSV table: UTC time, latitude and longitude (degrees), height, quality.</summary>
        public static void SaveTableData(string path)
        {
            // With no selected rover or no result lines, the file holds only the header row.
            var lines = SolverDataPubSub.Instance.SelectedRevFile?.OutputLine ?? Enumerable.Empty<string>();
            var table = new StringBuilder("UTC时间,纬度,经度,高程,解类型\r\n");
            // ReadPos gives the time in UTC, so the first column is UTC.
            foreach (var line in lines)
                if (PPKHelper.ReadPos(line, out var time, out var lat, out var lng, out var height, out var quality))
                    table.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff},{1:F9},{2:F9},{3:F4},{4}", time, lat, lng, height, quality));
            // Encoding.UTF8 writes a byte-order mark before the text.
            File.WriteAllText(path, table.ToString(), Encoding.UTF8);
        }
    }
}
