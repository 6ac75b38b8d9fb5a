using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Component.GIS;
using HostShare.UAV;

namespace GISView.Wizard
{
    /// <summary>
    /// 降落点设置: the aircraft lands where it always does (系统默认), at its takeoff point, at the
    /// start of the selected task (出航点) or at the point last marked on the map (预设点).
    /// </summary>
    public partial class LandPosSetting : UserControl
    {
        public LandPosSetting()
        {
            InitializeComponent();
        }

        public void Init()
        {
            UnchkChkbox();
            SetValues();
        }

        /// <summary>
        /// Offers only the points that are known.
        /// </summary>
        public void SetValues()
        {
            CkTakeoff.IsEnabled = UAVAdmin.CurUav?.UAVSts.OriPos.Count > 0;
            CkTaskStart.IsEnabled = GlobalData.SelectedTask?.StartPos != null;
            CkPreset.IsEnabled = GisView.MyGisView != null;
        }

        public void UnchkChkbox()
        {
            CkDefault.IsChecked = CkTakeoff.IsChecked = CkTaskStart.IsChecked = CkPreset.IsChecked = false;
        }

        private void OnBtnClick(object sender, RoutedEventArgs e)
        {
            var uav = UAVAdmin.CurUav;
            if (uav?.IsConnected != true)
                return;
            AbsPos pos = null;
            if (CkTakeoff.IsChecked == true)
                pos = uav.UAVSts.OriPos.FirstOrDefault();
            else if (CkTaskStart.IsChecked == true)
                pos = GlobalData.SelectedTask?.StartPos;
            else if (CkPreset.IsChecked == true)
                pos = new AbsPos(GisView.MyGisView.ClickPos.Lng, GisView.MyGisView.ClickPos.Lat);
            if (pos != null)
                UAVUtil.SetLandPos(pos, null, uav);
        }
    }
}
