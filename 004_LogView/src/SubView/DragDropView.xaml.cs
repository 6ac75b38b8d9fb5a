using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using Component.UObj;

namespace LogView.SubView
{
    /// <summary>
    /// A table of log rows the user can select from.
    /// </summary>
    public partial class DragDropView : UserControl
    {
        private DataTable _mData;

        public DragDropView()
        {
            InitializeComponent();
        }

        public void Bind(DataTable data)
        {
            _mData = data;
            GridRows.ItemsSource = data?.DefaultView;
        }

        public void Clear()
        {
            Bind(null);
        }

        /// <summary>
        /// The positions of every row (all) or of the selected rows; the rows must be position rows
        /// (Utc, Lat, Lng, Alt). No table gives none.
        /// </summary>
        public void GetSelectPos(bool all, out IReadOnlyList<UObjCamState> posData)
        {
            var rows = _mData == null ? Enumerable.Empty<DataRow>()
                : all ? _mData.Rows.Cast<DataRow>() : GridRows.SelectedItems.Cast<DataRowView>().Select(v => v.Row);
            posData = rows.Select(LogShare.ToCamState).ToList();
        }
    }
}
