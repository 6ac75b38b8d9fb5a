/*
 * Keeps a three-tab panel (parameters, landing, task) in step with what the user selects in
 * TaskPlanControl. Its selection events decide whether the landing tab is enabled and whether the
 * flight setting control is shown. Every tab change, whether from a button or from code, goes
 * through OnTabBtnClick, which keeps the toggle buttons and MainTab's index consistent.
 */
using Component.Survey;
using HostShare;
using HostShare.UAV;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Planner
{
    /// <summary>
    /// TaskPanel.xaml 的交互逻辑
    /// </summary>
    public partial class TaskPanel : UserControl
    {
        public TaskPanel()
        {
            InitializeComponent();
            // These two handlers are the only places that enable or disable the landing tab.
            TaskPlanControl.TaskSelectEvent += OnTaskSelectEvent;
            TaskPlanControl.ContainerSelectEvent += OnContainerSelectEvent;
            TaskSettingCtrl.HideTaskSettingWhenCmtAction = (status) =>
            {
                // Only this exact status hides the setting control; any other status leaves its
                // visibility unchanged.
                if (status == "切换任务")
                {
                    TaskSettingCtrl.Visibility = Visibility.Collapsed;
                }
            };
        }

        /// <summary>
        /// Whether the host's current aircraft is flying (none in a planner started on its own).
        /// </summary>
        private static bool IsInMission => UAVAdmin.CurUav?.Property<UavOperState>(nameof(UavOperState)).Value == UavOperState.TakeOff;

        /// <summary>
        /// 属性查看
        /// </summary>
        /// <param name="t"></param>
        /// <param name="showSetting">是否一定要跳转到属性查看状态</param>
        private void OnTaskSelectEvent(PlanTask t, bool showSetting)
        {
            // A null task means nothing is selected, so the landing tab is disabled. If the
            // landing tab (index 1) is current, the view falls back to the parameter tab rather
            // than staying on a disabled tab.
            if (t == null)
            {
                TabItemLand.IsEnabled = false;
                var tabIdx = MainTab.SelectedIndex;
                if (tabIdx == 1)
                {
                    this.OnTabBtnClick(BtnPara, new RoutedEventArgs());
                }
            }
            else
            {
                switch (t.TaskType)
                {
                    case 1: //飞行
                        TaskSettingCtrl.TaskSetting.TaskChanged(t, true, showSetting);
                        TabItemLand.IsEnabled = false;
                        // For a flight task, tabs change only if the setting control was hidden or
                        // the aircraft is flying. While flying, the parameter tab is forced even
                        // from the task tab (index 2).
                        if (TaskSettingCtrl.Visibility != Visibility.Visible || IsInMission)
                        {
                            var tabIdx = MainTab.SelectedIndex;
                            if (tabIdx == 1 || IsInMission)
                            {
                                this.OnTabBtnClick(BtnPara, new RoutedEventArgs());
                            }

                            TaskSettingCtrl.Visibility = Visibility.Visible;
                        }
                        break;
                    // A landing task enables the landing tab but does not switch to it. Types
                    // other than 1 and 2 change nothing.
                    case 2: //降落
                        TaskLandCtrl.TaskChanged(t);
                        TabItemLand.IsEnabled = true;
                        TaskSettingCtrl.Visibility = Visibility.Collapsed;
                        break;
                    default:
                        break;
                }
            }
        }

        private void OnContainerSelectEvent(PlanContainer c)
        {
            // Only a null container is handled, with the same fallback as a null task; a non-null
            // container leaves the panel unchanged.
            if (c == null)
            {
                TabItemLand.IsEnabled = false;
                var tabIdx = MainTab.SelectedIndex;
                if (tabIdx == 1)
                {
                    this.OnTabBtnClick(BtnPara, new RoutedEventArgs());
                }
            }
        }

        private void OnTabBtnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // The sender is matched against the three buttons, which map to tab indexes 0, 1 and
            // 2; any other sender does nothing.
            if (this.BtnPara.Equals(sender))
            {
                this.BtnPara.IsChecked = true;
                this.BtnLand.IsChecked = false;
                this.BtnTask.IsChecked = false;
                this.MainTab.SelectedIndex = 0;
            }
            else if (this.BtnLand.Equals(sender))
            {
                this.BtnPara.IsChecked = false;
                this.BtnLand.IsChecked = true;
                this.BtnTask.IsChecked = false;
                this.MainTab.SelectedIndex = 1;
            }
            else if (this.BtnTask.Equals(sender))
            {
                this.BtnPara.IsChecked = false;
                this.BtnLand.IsChecked = false;
                this.BtnTask.IsChecked = true;
                this.MainTab.SelectedIndex = 2;
            }
        }
    }
}
