// Stand-in for Aspose.Cells (Worksheet): one sheet and its cells.
namespace Aspose.Cells
{
    public class Worksheet
    {
        internal Worksheet(Cells cells)
        {
            Cells = cells;
        }

        public Cells Cells { get; }
    }
}
