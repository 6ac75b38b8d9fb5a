/*
 * Servo page that hands the servo editing to the mServoView control. RenderSetting passes the
 * object admin of a copy of ConfigDockPage.WorkingUAV to mServoView.Render. UpdateSetting lets
 * mServoView.Update write into WorkingUAV's own admin.
 */
using System.Windows;
using System.Windows.Controls;

using Component.UObj;
using Component.UAV;
using Component.Share;

namespace SettingEditor.SubPage
{
    /// <summary>
    /// ServoSetting.xaml 的交互逻辑
    /// </summary>
    public partial class ServoSetting : UserControl, IBasePage
    {
        public ServoSetting()
        {
            InitializeComponent();
        }

        private void OnRotorMixerChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        public bool IsModified { get; set; } = true;
        public bool IsReadOnly { get; set; } = true;
        public bool IsRendering { get; set; } = false;

        public void RenderSetting()
        {
            IsRendering = true;
            UAVBase UAV = UAVBase.Copy(ConfigDockPage.WorkingUAV);
            Bind2UI(UAV);
            IsRendering = false;
        }

        public void UpdateSetting()
        {
            UAVBase UAV = ConfigDockPage.WorkingUAV;
            Backup2UAV(UAV);
        }

        private void Bind2UI(UAVBase uav)
        {
            // The page's read-only flag is set on the copy's admin before rendering, so the view
            // receives it together with the data.
            uav.UObjAdmin.IsReadOnly = IsReadOnly;
            mServoView.Render(uav.UObjAdmin);
        }

        private void Backup2UAV(UAVBase uav)
        {
            mServoView.Update(uav.UObjAdmin);
        }
    }
}
