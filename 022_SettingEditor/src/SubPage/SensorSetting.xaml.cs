/*
 * Sensor page following the same IBasePage pattern as the other pages. RenderSetting sets
 * IsRendering around taking a copy of ConfigDockPage.WorkingUAV, and UpdateSetting takes
 * WorkingUAV itself. Neither method reads or changes any control.
 */
using MahApps.Metro.Controls.Dialogs;

namespace SettingEditor.SubPage
{
    /// <summary>
    /// SensorSetting.xaml 的交互逻辑
    /// </summary>
    public partial class SensorSetting : System.Windows.Controls.UserControl, IBasePage
    {
        public SensorSetting()
        {
            InitializeComponent();
        }
        public bool IsModified { get; set; } = true;
        public bool IsReadOnly { get; set; } = true;
        public bool IsRendering { get; set; } = false;

        public void RenderSetting()
        {
            IsRendering = true;
            Component.UAV.UAVBase UAV = Component.UAV.UAVBase.Copy(ConfigDockPage.WorkingUAV);

            IsRendering = false;
        }

        public void UpdateSetting()
        {
            Component.UAV.UAVBase UAV = ConfigDockPage.WorkingUAV;

        }
    }
}
