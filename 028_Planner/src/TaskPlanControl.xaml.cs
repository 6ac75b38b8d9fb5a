using System;
using System.Windows;
using System.Windows.Controls;
using Component.Survey;
using HostShare.GUI;
using Planner.MapLayers;
using Planner.MapTools;

namespace Planner
{
    /// <summary>
    /// The planner's work area: the map with the selected task's route and the map tools, and the
    /// task panel. The selections made through PlanCtrller reach the panels as typed events; the
    /// area or task selected is the project's current region, which the region tools work on.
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
            ContainerSelectEvent += c => SetCurRegion(c);
            TaskSelectEvent += (t, showSetting) => SetCurRegion(t as PlanContainer ?? t?.Parent);
            MapItemCollect.Instance.Added += ShowProject;
        }

        public void ShowProject()
        {
            Panel.TaskListCtrl.ShowProject();
        }

        private static void SetCurRegion(PlanContainer c)
        {
            if (PrjAdmin.CurItem != null)
                PrjAdmin.CurItem.CurRegion = c;
        }

        /// <summary>
        /// The tool bar's tools: drawing survey areas (polygon, rectangle), obstacles, a stripe and a
        /// free line into the project; selecting and moving what is on the map; cutting the current
        /// region. 结束 takes the tool off.
        /// </summary>
        private void OnToolClick(object sender, RoutedEventArgs e)
        {
            switch ((e.OriginalSource as FrameworkElement)?.Tag as string)
            {
                case "Poly":
                    MapCtrl.SetMapTool(new PolyTool { objKey = new NormalSingle("测区") });
                    break;
                case "Rect":
                    MapCtrl.SetMapTool(new RectTool { objKey = new NormalSingle("测区") });
                    break;
                case "Obstacle":
                    MapCtrl.SetMapTool(new RectTool { objKey = new ObstacleBoun("障碍边界") });
                    break;
                case "Stripe":
                    MapCtrl.SetMapTool(new StripeTool());
                    break;
                case "FreeLine":
                    MapCtrl.SetMapTool(new FreeLineTool());
                    break;
                case "Select":
                    MapCtrl.SetMapTool(new SelectTool());
                    break;
                case "Move":
                    MapCtrl.SetMapTool(new MoveTool());
                    break;
                case "Cut":
                    OpenRegionCutter();
                    break;
                case "None":
                    MapCtrl.RemoveMapTool();
                    break;
            }
        }

        /// <summary>
        /// Cuts the current region: on a grid (the splitter's mesh) or by hand (the cutter's
        /// anchors), as chosen in the cutter window; 确定 confirms the cut.
        /// </summary>
        private void OpenRegionCutter()
        {
            var region = PrjAdmin.CurItem?.CurRegion as PlanRegion;
            if (region == null || region.Points.Count < 3)
            {
                UiHelper.ShowWarning("请先在任务列表中选择要切割的区域。");
                return;
            }
            var cutter = new RegionCutter { Owner = Window.GetWindow(this) };
            BaseTool tool = null;
            void Use(bool isGridMode)
            {
                tool = isGridMode ? (BaseTool)new SplitTool(region) : new CutterTool(region);
                MapCtrl.SetMapTool(tool);
            }
            cutter.ChangeModeEvent += (s, isGridMode) => Use(isGridMode);
            cutter.Closed += (s, e) =>
            {
                if (cutter.InfoBoxResult == InfoBoxResult.OK)
                {
                    (tool as CutterTool)?.Confirm();
                    (tool as SplitTool)?.Confirm();
                }
                MapCtrl.RemoveMapTool();
                CutterTool.Clear();
                GMapHelper.Hide();
                ShowProject();
            };
            Use(cutter.IsGridMode);
            cutter.ShowOption(true);
            cutter.Show();
        }
    }
}
