using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Component.GIS;
using GMap.NET;
using HostShare.GMap.MapUtils;
using HostShare.GUI;
using HostShare.UAV;

namespace GISView
{
    /// <summary>
    /// The map the host docks in its centre: a right click opens the guide, landing and fence
    /// forms at the clicked point; the tool bar shows the POS data page and the landing
    /// adjustment of the selected aircraft.
    /// </summary>
    public partial class MapPanel : UserControl
    {
        private PointLatLng _mClickPos;

        public MapPanel()
        {
            InitializeComponent();
            MapCtrller.RegMapCtrl(Map);
        }

        private void OnMapRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var p = e.GetPosition(Map);
            _mClickPos = Map.FromLocalToLatLng((int)p.X, (int)p.Y);
        }

        private void OnPosDataClick(object sender, RoutedEventArgs e)
        {
            PosData.Visibility = BtnPosData.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            if (PosData.Visibility == Visibility.Visible)
                PosData.Render();
        }

        private void OnGuideClick(object sender, RoutedEventArgs e)
        {
            new GuideForm { Owner = Window.GetWindow(this), Lat = _mClickPos.Lat, Lng = _mClickPos.Lng }.Show();
        }

        private void OnFenceClick(object sender, RoutedEventArgs e)
        {
            var form = new FenceForm((string)((MenuItem)sender).Tag == "Polygon") { Owner = Window.GetWindow(this) };
            form.Render(new List<PointLatLng> { _mClickPos });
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
            var pos = dlg.IsLandHome ? uav.UAVSts.OriPos.FirstOrDefault() ?? uav.UAVSts.LocPos : new AbsPos(_mClickPos.Lng, _mClickPos.Lat);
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
