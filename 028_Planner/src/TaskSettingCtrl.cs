using System;
using System.Windows.Controls;

namespace Planner
{
    /// <summary>
    /// The parameter tab of the task panel: the task settings form. Selecting a route set
    /// switches away from the single task the form shows ("切换任务").
    /// </summary>
    public class TaskSettingCtrl : UserControl
    {
        public TaskSetting TaskSetting { get; } = new TaskSetting();

        /// <summary>
        /// Told the action the panel is switched by; the task panel hides the form on "切换任务".
        /// </summary>
        public Action<string> HideTaskSettingWhenCmtAction { get; set; }

        public TaskSettingCtrl()
        {
            Content = TaskSetting;
            TaskPlanControl.CombineSelectEvent += (c, t) => HideTaskSettingWhenCmtAction?.Invoke("切换任务");
        }
    }
}
