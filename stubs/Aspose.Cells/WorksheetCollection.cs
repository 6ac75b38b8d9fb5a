// Stand-in for Aspose.Cells (WorksheetCollection): a workbook's sheets in file order.
using System.Collections;
using System.Collections.Generic;

namespace Aspose.Cells
{
    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        private readonly List<Worksheet> sheets;

        internal WorksheetCollection(List<Worksheet> sheets)
        {
            this.sheets = sheets;
        }

        public int Count => sheets.Count;

        public Worksheet this[int index] => sheets[index];

        public IEnumerator<Worksheet> GetEnumerator() => sheets.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
