using System;
using System.Windows.Forms;

namespace CCIndex
{
    /// <summary>
    /// Scrolls a grid.
    /// </summary>
    public static class DgvListScrollBack
    {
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
