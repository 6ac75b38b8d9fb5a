// Stand-in for Aspose.Cells (Cells): the values of one sheet, rows and columns counted from 0.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Aspose.Cells
{
    public class Cells
    {
        private readonly List<object[]> rows;

        internal Cells(List<object[]> rows)
        {
            this.rows = rows;
        }

        /// <summary>Index of the last row holding data; -1 for an empty sheet.</summary>
        public int MaxDataRow => rows.Count - 1;

        /// <summary>Index of the last column holding data; -1 for an empty sheet.</summary>
        public int MaxDataColumn => rows.Count == 0 ? -1 : rows.Max(r => r.Length) - 1;

        /// <summary>A block of cells as a table with columns Column1, Column2, ...; empty cells are DBNull.</summary>
        public DataTable ExportDataTable(int firstRow, int firstColumn, int totalRows, int totalColumns)
        {
            var table = new DataTable();
            for (int c = 0; c < totalColumns; c++)
                table.Columns.Add("Column" + (c + 1), typeof(object));
            for (int r = firstRow; r < firstRow + totalRows && r < rows.Count; r++)
            {
                object[] values = new object[totalColumns];
                for (int c = 0; c < totalColumns; c++)
                {
                    int col = firstColumn + c;
                    object value = col < rows[r].Length ? rows[r][col] : null;
                    values[c] = value == null || (value is string s && s.Length == 0) ? DBNull.Value : value;
                }
                table.Rows.Add(values);
            }
            return table;
        }
    }
}
