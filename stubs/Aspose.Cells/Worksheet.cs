// Stand-in for Aspose.Cells (Worksheet): one named sheet and its cells.
namespace Aspose.Cells
{
    public class Worksheet
    {
        internal Worksheet(string name, Cells cells)
        {
            Name = name;
            Cells = cells;
        }

        public string Name { get; }

        public Cells Cells { get; }
    }
}
