/*
 * Moves free-line points between the clipboard and TaskCmd lists as semicolon-separated text.
 * Copying writes seven-decimal coordinates plus each point's Alt and Hover entries; importing
 * parses the same layout back, renumbering points from 1 and filling a missing height or hover
 * from cfg. Invariant culture keeps the decimal point stable across locales.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using Component.GIS;
using Component.Survey;

namespace Planner
{
    /// <summary>
    /// Free-line points on the clipboard, one a line: "lng;lat;height;hover".
    /// </summary>
    public static class ClipboardUtil
    {
        public static void CopyFreePoints(List<TaskCmd> points)
        {
            // A null list copies an empty string, and missing Dom keys print empty, e.g.
            // "120.1234567;30.0000000;;".
            Clipboard.SetText(string.Join("\r\n", (points ?? new List<TaskCmd>()).Select(p =>
                string.Format(CultureInfo.InvariantCulture, "{0:F7};{1:F7};{2};{3}", p.Pos.Lng, p.Pos.Lat, Dom(p, "Alt"), Dom(p, "Hover")))));
        }

        /// <summary> The points on the clipboard, numbered from 1; null when a line is not a point. </summary>
        public static List<TaskCmd> ImportFreePoints()
        {
            // Splitting on both CR and LF and dropping empty entries handles either line ending
            // and blank lines.
            var lines = Clipboard.GetText().Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
            var points = new List<TaskCmd>();
            foreach (var line in lines)
            {
                var f = line.Split(';');
                // One unparsable line rejects the whole import rather than being skipped.
                if (f.Length < 2 || !double.TryParse(f[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lng)
                    || !double.TryParse(f[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat))
                    return null;
                var cmd = new TaskCmd(points.Count + 1, CmdAction.WayPoint, new AbsPos(lng, lat));
                cmd.Dom["Alt"] = f.Length > 2 ? f[2] : cfg.Altitude.ToString(CultureInfo.InvariantCulture);
                cmd.Dom["Hover"] = f.Length > 3 ? f[3] : cfg.HoverTime.ToString(CultureInfo.InvariantCulture);
                points.Add(cmd);
            }
            return points.Count > 0 ? points : null;
        }

        private static object Dom(TaskCmd p, string key) => p.Dom != null && p.Dom.TryGetValue(key, out var v) ? v : "";
    }
}
