using System.Linq;
using System.Windows.Controls;

namespace CCIndex.Tools
{
    public static class DaGrid
    {
        /// <summary>
        /// Sets the first count text boxes of the grid to value.
        /// </summary>
        public static void MeasureColIndex(int count, Grid grid, int value)
        {
            foreach (TextBox box in grid.Children.OfType<TextBox>().Take(count))
                box.Text = value.ToString();
        }
    }
}
