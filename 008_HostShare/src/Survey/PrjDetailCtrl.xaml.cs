/*
 * Shows a project's plan items in a grid and reports double-clicked rows. The constructor copies
 * the item's regions, stripes, free lines and combines into a DataTable with name, type and
 * start-time columns, and binds it to the grid. A double-click reads the selected row's name and
 * type cells and passes them to PrjDetailDoubleClickEvent subscribers. Each new instance also
 * stores itself in the static Crurent field.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Component.Survey;

namespace HostShare.Survey
{
    /// <summary>
    /// PrjDetailCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class PrjDetailCtrl : UserControl
    {
        /// <summary>
        /// Receives the row's name cell and its type cell, which holds one of the four kind labels
        /// written by the constructor.
        /// </summary>
        public delegate void PrjDetailDoubleClickHandler(string name, string type);

        public event PrjDetailDoubleClickHandler PrjDetailDoubleClickEvent;
        private PrjItem _curItem;

        /// <summary>
        /// The detail shown last: the project the browser acts on.
        /// </summary>
        public static PrjDetailCtrl Crurent;

        public PrjItem Data => _curItem;

        public PrjDetailCtrl(PrjItem prjItem)
        {
            InitializeComponent();

            _curItem = prjItem;
            // Each construction overwrites Crurent, so it refers to the most recently built
            // control.
            Crurent = this;

            DataTable dt = new DataTable();
            dt.Columns.Add("名称", typeof(string));
            dt.Columns.Add("类型", typeof(string));
            dt.Columns.Add("起始时间", typeof(string));

            // A null list counts as empty. Rows are grouped by kind (regions, stripes, free lines,
            // combines) and are not sorted by time.
            foreach (PlanRegion r in prjItem.Regions ?? new List<PlanRegion>())
            {
                // Times use a 24-hour format with seconds, stored as text.
                dt.Rows.Add(r.Name, "区域", r.CreateTime.ToString("yyyy/MM/dd HH:mm:ss"));
            }

            foreach (PlanStripe s in prjItem.Stripes ?? new List<PlanStripe>())
            {
                dt.Rows.Add(s.Name, "条带", s.CreateTime.ToString("yyyy/MM/dd HH:mm:ss"));
            }

            foreach (PlanFreeLine f in prjItem.FreeLines ?? new List<PlanFreeLine>())
            {
                dt.Rows.Add(f.Name, "自由线", f.CreateTime.ToString("yyyy/MM/dd HH:mm:ss"));
            }

            foreach (PlanCombine c in prjItem.Combine ?? new List<PlanCombine>())
            {
                dt.Rows.Add(c.Name, "综合", c.CreateTime.ToString("yyyy/MM/dd HH:mm:ss"));
            }

            // Binding DefaultView makes each grid row a DataRowView, which the double-click
            // handler checks for.
            GridPrDetail.ItemsSource = dt.DefaultView;
        }

        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // With nothing selected, a double-click raises no event.
            if(GridPrDetail.SelectedCells.Count == 0) return;
            var row = GridPrDetail.SelectedItems[0];
            if (row is DataRowView)
            {
                DataRowView drv = row as DataRowView;
                string name = drv["名称"] as string;
                var typ = drv["类型"] as string;
                // The event is raised only when at least one handler is attached.
                if (PrjDetailDoubleClickEvent != null)
                {
                    PrjDetailDoubleClickEvent(name, typ);
                }
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
