using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Component.GIS;
using GISView.MapTools;
using GISView.Wizard;
using GMap.NET;
using HostShare.GMap.MapTools;
using HostShare.GMap.MapUtils;
using HostShare.GUI;
using HostShare.UAV;

namespace GISView
{
    /// <summary>
    /// The map the host docks in its centre: a right click opens the guide, landing and fence
    /// forms at the clicked point; the tool bar shows the POS data, task and instrument panels,
    /// opens the pre-flight wizard and the landing adjustment of the selected aircraft, and
    /// applies the map tools. The host's mission start (PlanTaskUtil.MissionStart) switches it.
    /// </summary>
    public partial class MapPanelControl : UserControl
    {
        public MapPanelControl()
        {
            InitializeComponent();
            MapCtrller.RegMapCtrl(Map);
            PlanTaskUtil.MapCtrl = Map;
            GisView.MyGisView = this;
            PlanTaskUtil.MissionStartEvent += SwithOperationStauts;
            Dashboard.AutoUpdate = true;
        }

        /// <summary>
        /// The point last clicked with the right button.
        /// </summary>
        public PointLatLng ClickPos { get; private set; }

        /// <summary>
        /// Task shows the task panel, EmergencyControlStatus the instruments, SmartPlan (the
        /// planner started) opens the pre-flight wizard.
        /// </summary>
        public static void SwithOperationStauts(PlanTaskUtil.PanelStatus status)
        {
            var panel = GisView.MyGisView;
            if (panel == null)
                return;
            if (status == PlanTaskUtil.PanelStatus.SmartPlan)
                panel.OnWizardClick(panel, null);
            else
                panel.ShowPanel(status == PlanTaskUtil.PanelStatus.Task ? panel.BtnTaskInfo
                    : status == PlanTaskUtil.PanelStatus.EmergencyControlStatus ? panel.BtnDashboard : null);
        }

        /// <summary>
        /// TaskInfoCtrl sets the status it shows through here.
        /// </summary>
        public PlanTaskUtil.PanelStatus PanelStatus
        {
            set => SwithOperationStauts(value);
        }

        private void ShowPanel(ToggleButton btn)
        {
            foreach (var pair in new[] { (BtnPosData, (FrameworkElement)PosData), (BtnTaskInfo, TaskInfo), (BtnDashboard, Dashboard) })
            {
                pair.Item1.IsChecked = pair.Item1 == btn;
                pair.Item2.Visibility = pair.Item1 == btn ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void OnMapRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var p = e.GetPosition(Map);
            ClickPos = Map.FromLocalToLatLng((int)p.X, (int)p.Y);
        }

        /// <summary>
        /// The click the wizard's start point page asks for sets the start point.
        /// </summary>
        private void OnMapLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (HostWizard.EvtCenter.PendingSlot == null) return;
            var p = e.GetPosition(Map);
            HostWizard.EvtCenter.SetStartPoint(Map.FromLocalToLatLng((int)p.X, (int)p.Y));
        }

        private void OnPanelClick(object sender, RoutedEventArgs e)
        {
            var btn = (ToggleButton)sender;
            ShowPanel(btn.IsChecked == true ? btn : null);
            if (btn == BtnPosData && btn.IsChecked == true)
                PosData.Render();
            if (btn == BtnTaskInfo && btn.IsChecked == true && GlobalData.SelectedTask != null)
            {
                TaskInfo.Render(GlobalData.SelectedTask);
                HostWizard.EvtCenter.TaskSelect(GlobalData.SelectedTask, true);
            }
        }

        /// <summary>
        /// The pre-flight wizard of the selected aircraft, in a window of its own; it reads the
        /// aircraft again each time it opens.
        /// </summary>
        private void OnWizardClick(object sender, RoutedEventArgs e)
        {
            if (!CheckUav()) return;
            if (Application.Current.TryFindResource("Popup2Style") == null)
                Application.Current.Resources["Popup2Style"] = new Style(typeof(Button));
            if (GL.WizardWindow == null)
            {
                // One wizard for the program: its steps listen to shared events, so closing only
                // hides it, until its owner closes.
                var owner = Window.GetWindow(this);
                var quitting = false;
                GL.WizardWindow = new WizardWindow { Owner = owner };
                if (owner != null)
                    owner.Closing += (s, a) => quitting = true;
                GL.WizardWindow.Closing += (s, a) =>
                {
                    if (quitting) return;
                    a.Cancel = true;
                    GL.WizardWindow.Hide();
                };
                GL.WizardWindow.Closed += (s, a) => GL.WizardWindow = null;
            }
            GL.WizardWindow.Show();
            GL.WizardWindow.Wizard.Init();
            HostWizard.EvtCenter.OpenWizard(nameof(TaskWizard));
        }

        /// <summary>
        /// A tool bar tool is applied to the map while its button is down; one at a time.
        /// </summary>
        private void OnToolClick(object sender, RoutedEventArgs e)
        {
            MapCtrller.MapTool?.UnApply();
            MapCtrller.MapTool = null;
            var btn = (ToggleButton)sender;
            (btn == BtnFixedLandTool ? BtnMoveWpTool : BtnFixedLandTool).IsChecked = false;
            if (btn.IsChecked != true) return;
            MapCtrller.MapTool = btn == BtnFixedLandTool ? (BaseTool)new FixedLandTool() : new MoveWpTool();
            MapCtrller.MapTool.Apply(Map);
        }

        private void OnGuideClick(object sender, RoutedEventArgs e)
        {
            new GuideForm { Owner = Window.GetWindow(this), Lat = ClickPos.Lat, Lng = ClickPos.Lng }.Show();
        }

        private void OnFenceClick(object sender, RoutedEventArgs e)
        {
            var form = new FenceForm((string)((MenuItem)sender).Tag == "Polygon") { Owner = Window.GetWindow(this) };
            form.Render(new List<PointLatLng> { ClickPos });
            form.Show();
        }

        /// <summary>
        /// The aircraft lands at its takeoff point (the first position it reported) or, for a
        /// custom landing, at the clicked point.
        /// </summary>
        private void OnFixedLandClick(object sender, RoutedEventArgs e)
        {
            var uav = UAVAdmin.CurUav;
            var dlg = new FixedLand { Owner = Window.GetWindow(this) };
            if (dlg.ShowDialog() != true || !CheckUav()) return;
            var pos = dlg.IsLandHome ? uav.UAVSts.OriPos.FirstOrDefault() ?? uav.UAVSts.LocPos : new AbsPos(ClickPos.Lng, ClickPos.Lat);
            UAVUtil.SetLandPos(pos);
        }

        private void OnAdjustmentLandClick(object sender, RoutedEventArgs e)
        {
            if (CheckUav())
                new AdjustmentLand { Owner = Window.GetWindow(this), uavAdjustmentLand = new UavAdjustmentLand(UAVAdmin.CurUav.DataLink) }.Show();
        }

        private static bool CheckUav()
        {
            if (UAVAdmin.CurUav?.IsConnected == true) return true;
            InfoBox.Show("设备连接失败 !!!");
            return false;
        }
    }
}
