using System;
using System.ComponentModel;
using System.Windows;
using Component.Survey;
using GMap.NET;
using MahApps.Metro.Controls;

namespace Planner
{
    /// <summary>
    /// Main window of the planner: opens the project the host named and centres the map on the
    /// aircraft's position; on closing the project is written back for the host to reload.
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var args = StartArgs.Current;
            Title = $"智能规划 - {args.Project} {args.Survey}";
            if (args.Pos != null)
                TaskPlanControl.GridMapCtrl.Position = new PointLatLng(args.Pos.Lat, args.Pos.Lng);
            try
            {
                PrjAdmin.CurItem = PrjAdmin.Find(args.Project);
            }
            catch (Exception ex)
            {
                UiHelper.ShowWarning("工程读取失败：" + ex.Message);
            }
            PlanControl.ShowProject();
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            if (PrjAdmin.CurItem != null)
                PrjItem.UpdateFile(PrjAdmin.CurItem);
        }
    }
}
