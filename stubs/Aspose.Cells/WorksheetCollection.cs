// Stand-in for Aspose.Cells (WorksheetCollection): a workbook's sheets in file order.
using System.Collections.Generic;

namespace Aspose.Cells
{
    public class WorksheetCollection
    {
        private readonly List<Worksheet> sheets;

        internal WorksheetCollection(List<Worksheet> sheets)
        {
            this.sheets = sheets;
        }

        public Worksheet this[int index] => sheets[index];
    }
}
