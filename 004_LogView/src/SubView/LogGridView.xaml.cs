using System.Windows.Controls;

namespace LogView.SubView
{
    /// <summary>
    /// The lower pane: a table of log rows (a DragDropView), or the position view put in its place.
    /// </summary>
    public partial class LogGridView : UserControl
    {
        public LogGridView()
        {
            InitializeComponent();
        }

        internal void ClearData()
        {
            (Content as DragDropView)?.Clear();
        }
    }
}
