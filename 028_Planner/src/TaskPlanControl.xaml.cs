using System;
using System.Windows.Controls;
using Component.Survey;

namespace Planner
{
    /// <summary>
    /// The planner's work area: the map with the selected task's route, and the task panel. The
    /// selections made through PlanCtrller reach the panels as typed events.
    /// </summary>
    public partial class TaskPlanControl : UserControl
    {
        public static GridMapCtrl GridMapCtrl { get; private set; }

        public static event Action<PlanTask, bool> TaskSelectEvent;
        public static event Action<PlanCombine, PlanTask> CombineSelectEvent;
        public static event Action<PlanContainer> ContainerSelectEvent;

        static TaskPlanControl()
        {
            PlanCtrller.TaskSelectEvent += (t, showSetting) => TaskSelectEvent?.Invoke(t as PlanTask, showSetting);
            PlanCtrller.CombineSelectEvent += (c, t) => CombineSelectEvent?.Invoke(c as PlanCombine, t as PlanTask);
            PlanCtrller.ContainerSelectEvent += c => ContainerSelectEvent?.Invoke(c as PlanContainer);
        }

        public TaskPlanControl()
        {
            InitializeComponent();
            GridMapCtrl = MapCtrl;
            TaskSelectEvent += (t, showSetting) => MapCtrl.ShowTask(t);
            CombineSelectEvent += (c, t) => MapCtrl.ShowTask(t);
        }

        public void ShowProject()
        {
            Panel.TaskListCtrl.ShowProject();
        }
    }
}
