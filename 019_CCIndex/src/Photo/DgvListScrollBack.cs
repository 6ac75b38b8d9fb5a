using System;
using System.Windows.Forms;

namespace CCIndex
{
    /// <summary>
    /// Reads and sets the properties of grid event arguments by name, and scrolls a grid.
    /// </summary>
    public static class DgvListScrollBack
    {
        public static object GetArg(EventArgs e, string name)
        {
            return e.GetType().GetProperty(name).GetValue(e);
        }

        public static void SetArg(EventArgs e, string name, object value)
        {
            e.GetType().GetProperty(name).SetValue(e, value);
        }

        /// <summary>
        /// Scrolls the grid so row is its first shown row, within its rows.
        /// </summary>
        public static void SetSrc(DataGridView grid, int row)
        {
            if (grid.Rows.Count == 0) return;
            grid.FirstDisplayedScrollingRowIndex = Math.Max(0, Math.Min(row, grid.Rows.Count - 1));
        }
    }
}
