using System.Windows;
using System.Windows.Controls;

using Component.UObj;
using Component.UAV;

namespace SettingEditor.SubPage
{
    /// <summary>
    /// PIDSetting.xaml 的交互逻辑
    /// </summary>
    public partial class PIDSetting : UserControl, IBasePage
    {
        public PIDSetting()
        {
            InitializeComponent();
        }

        public bool IsModified { get; set; } = true;
        public bool IsReadOnly { get; set; } = true;
        public bool IsRendering { get; set; } = false;
        public void RenderSetting()
        {
            // IsRendering is true only while this method runs.
            IsRendering = true;
            UAVBase UAV = UAVBase.Copy(ConfigDockPage.WorkingUAV);
            this.mPIDView.UAV = UAV;
            this.mPIDView.init();

            // The groups start collapsed and are only ever made visible here, never collapsed
            // again. Fixed wing and VTOL show FwStab and L1Ctrl, multirotor and VTOL show McStab
            // and TecsCtrl, and any other type shows none.
            if(UAV.UavType==UAVTYPE.FIXEDWING|| UAV.UavType == UAVTYPE.VTOL)
            {
                this.GrpFwStab.Visibility = Visibility.Visible;
                this.GrpL1Ctrl.Visibility = Visibility.Visible;
            }
            if(UAV.UavType==UAVTYPE.MULTIROTOR|| UAV.UavType == UAVTYPE.VTOL)
            {
                this.GrpMcStab.Visibility = Visibility.Visible;
                this.GrpTecsCtrl.Visibility = Visibility.Visible;
            }
            IsRendering = false;
        }
        public void UpdateSetting()
        {
            UAVBase UAV = ConfigDockPage.WorkingUAV;

            // Commit targets the working UAV, not the copy handed to the view in RenderSetting.
            this.mPIDView.Commit(UAV);
        }
    }
}
