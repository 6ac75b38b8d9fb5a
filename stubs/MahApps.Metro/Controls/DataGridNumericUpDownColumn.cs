// Stand-in for MahApps.Metro (MahApps.Metro.Controls.DataGridNumericUpDownColumn): a plain text
// column; the binding converts the typed text to the bound number.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class DataGridNumericUpDownColumn : DataGridTextColumn
    {
    }
}
