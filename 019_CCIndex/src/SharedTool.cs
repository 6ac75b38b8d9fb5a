using System.Collections.Generic;
using System.Data;
using System.Linq;
using Aspose.Cells;

namespace SharedTool
{
    /// <summary>
    /// Spreadsheet reading (*.csv, *.xls, *.xlsx) for the POS tables.
    /// </summary>
    public static class AsposeOper
    {
        /// <summary>
        /// The cells of the first sheet as a table with columns Column1, Column2, ...; empty cells
        /// are DBNull.
        /// </summary>
        public static DataTable ExcelDataGv(string fileName)
        {
            Cells cells = new Workbook(fileName).Worksheets[0].Cells;
            return cells.ExportDataTable(0, 0, cells.MaxDataRow + 1, cells.MaxDataColumn + 1);
        }

        /// <summary>
        /// The cells of a row as text; DBNull gives "".
        /// </summary>
        public static string[] DrComStr(DataRow row)
        {
            return row.ItemArray.Select(v => v == null ? "" : v.ToString()).ToArray();
        }
    }

    /// <summary>
    /// The POS book's column setting.
    /// </summary>
    public static class aSPosBook
    {
        /// <summary>
        /// The direction column and the offset column, as "C:4" (letter of the N/S/E/W column, then
        /// the one-based number of the offset column); "无" for none.
        /// </summary>
        public static string SpValue { get; set; } = "无";
    }

    public static class ListExtension
    {
        /// <summary>
        /// Joins the last cell of a row into the one before it, as a memo, so the row has one cell
        /// less.
        /// </summary>
        public static void AddMemo(this List<string> row)
        {
            if (row.Count < 2) return;
            row[row.Count - 2] = $"{row[row.Count - 2]} {row[row.Count - 1]}".Trim();
            row.RemoveAt(row.Count - 1);
        }
    }
}
