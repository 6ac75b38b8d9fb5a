using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Component.Survey;

namespace Planner
{
    /// <summary>
    /// The task tab: the areas of the open project with their tasks, and its route sets.
    /// Selecting an area, a task or a route set goes out through PlanCtrller.
    /// </summary>
    public partial class TaskListCtrl : UserControl
    {
        public TaskListCtrl()
        {
            InitializeComponent();
        }

        public void ShowProject()
        {
            TreeTask.Items.Clear();
            foreach (var area in Welkin.PlanDb.TaskGroup.Values.OfType<PlanContainer>())
            {
                var node = new TreeViewItem { Header = area.Name, Tag = area, IsExpanded = true };
                foreach (var task in area.Tasks ?? new List<PlanTask>())
                    node.Items.Add(new TreeViewItem { Header = task.Name, Tag = task });
                TreeTask.Items.Add(node);
            }
        }

        private void OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var tag = (e.NewValue as TreeViewItem)?.Tag;
            if (tag is PlanContainer area)
                PlanCtrller.Select(area);
            else if (tag is PlanTask task)
                PlanCtrller.Select(task, true);
        }

        /// <summary>
        /// Edits the points of the selected free line; the map shows them meanwhile.
        /// </summary>
        private void OnEditFreeLineClick(object sender, RoutedEventArgs e)
        {
            if (!((TreeTask.SelectedItem as TreeViewItem)?.Tag is PlanFreeLine freeLine))
            {
                UiHelper.ShowWarning("请先选择一条自由航线。");
                return;
            }
            TaskPlanControl.GridMapCtrl.DrawPlanFreeLine(freeLine, false);
            new WinFreeLine(freeLine).ShowDialog();
            TaskPlanControl.GridMapCtrl.DrawPlanFreeLine(freeLine, false);
        }

        /// <summary>
        /// A new route set of the selected area, or of every area when none is selected.
        /// </summary>
        private void OnNewCombineClick(object sender, RoutedEventArgs e)
        {
            var area = (TreeTask.SelectedItem as TreeViewItem)?.Tag as PlanContainer;
            var names = area != null ? new[] { area.Name } : Welkin.PlanDb.TaskGroup.Keys.ToArray();
            var win = new WinCombineSetting(true) { Owner = Window.GetWindow(this) };
            win.Render(new PlanCombine { GroupIds = names });
            if (win.ShowDialog() == true)
                SelectCombine(win.PlanCombine);
        }

        private void OnSelectCombineClick(object sender, RoutedEventArgs e)
        {
            var select = new WinCombineSelect(Welkin.PlanDb.PlanCombine.Values.ToList()) { Owner = Window.GetWindow(this) };
            if (select.ShowDialog() != true || select.SelPlanCombine == null)
                return;
            var win = new WinCombineSetting(false) { Owner = Window.GetWindow(this) };
            win.Render(select.SelPlanCombine);
            if (win.ShowDialog() == true)
                Welkin.PlanDb.Save();
            SelectCombine(win.PlanCombine);
        }

        /// <summary>
        /// The route set goes out with its first area that has tasks, and that area's first task.
        /// </summary>
        private static void SelectCombine(PlanCombine combine)
        {
            var groups = Welkin.PlanDb.TaskGroup;
            var area = (combine.GroupIds ?? new string[0]).Where(groups.ContainsKey).Select(n => groups[n])
                .OfType<PlanContainer>().FirstOrDefault(a => a.Tasks?.Count > 0);
            PlanCtrller.Select(combine, area?.Tasks[0]);
        }
    }
}
