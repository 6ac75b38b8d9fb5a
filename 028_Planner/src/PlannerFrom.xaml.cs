using System.Linq;
using Component.Survey;
using MahApps.Metro.Controls;

namespace Planner
{
    /// <summary>
    /// The planning form of settings the UAV selector chose: the parameter form of the task of
    /// the open project that holds them.
    /// </summary>
    public partial class PlannerFrom : MetroWindow
    {
        public PlannerFrom()
        {
            InitializeComponent();
        }

        public string RowIndex { get; set; }

        /// <summary>
        /// Shows the settings linked to rowIndex; the ids of the user, host and job were saved with
        /// them. A read-only form can't be changed.
        /// </summary>
        public void LoadData(string rowIndex, string clientId, string hostId, string requireId, bool isReadOnly)
        {
            var setting = HistoryLink.Find(rowIndex);
            Form.TaskChanged(Welkin.PlanDb.Areas.FirstOrDefault(a => a.Settings == setting)?.Tasks?.FirstOrDefault(), true, true);
            Form.IsEnabled = !isReadOnly;
        }
    }
}
