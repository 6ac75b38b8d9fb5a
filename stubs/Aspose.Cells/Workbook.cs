// Stand-in for Aspose.Cells (Workbook): a spreadsheet file (*.csv, *.xls, *.xlsx) read whole,
// handing on to ExcelDataReader.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ExcelDataReader;

namespace Aspose.Cells
{
    public class Workbook
    {
        public Workbook(string fileName)
        {
            var sheets = new List<Worksheet>();
            using (var stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = Path.GetExtension(fileName).Equals(".csv", StringComparison.OrdinalIgnoreCase)
                       ? ExcelReaderFactory.CreateCsvReader(stream, new ExcelReaderConfiguration { FallbackEncoding = Encoding.Default })
                       : ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    var rows = new List<object[]>();
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        for (int i = 0; i < row.Length; i++)
                            row[i] = reader.GetValue(i);
                        rows.Add(row);
                    }
                    // Only cell values are kept; formulas, styles and sheet names are dropped,
                    // which Aspose.Cells keeps in its worksheets.
                    sheets.Add(new Worksheet(new Cells(rows)));
                } while (reader.NextResult());
            }
            Worksheets = new WorksheetCollection(sheets);
        }

        public WorksheetCollection Worksheets { get; }
    }
}
