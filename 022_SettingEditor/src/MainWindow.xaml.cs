using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Component.UAV;
using Component.UObj;
using HostShare.UAV;
using MahApps.Metro.Controls;

namespace SettingEditor
{
    /// <summary>
    /// The parameter pages of the host's current aircraft (a default one while none is connected,
    /// shown read-only): Read takes the settings from the aircraft, Write sends the edited ones
    /// and saves them to its flash.
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        /// <summary>
        /// The parameter store the pages read and write by name: the working aircraft's.
        /// </summary>
        internal static class Client
        {
            public static ConfigData ConfigDataAts => ConfigDockPage.WorkingUAV.UObjAdmin.ConfigData;
        }

        public MainWindow()
        {
            InitializeComponent();
            ConfigDockPage.WorkingUAV = (UAVBase)UAVAdmin.CurUav ?? new UAVBase();
            var connected = (ConfigDockPage.WorkingUAV as UAVItem)?.IsConnected == true;
            BtnRead.IsEnabled = BtnWrite.IsEnabled = connected;
            foreach (var page in PageList) page.IsReadOnly = !connected;
            Render();
        }

        private IBasePage[] PageList => Pages.Items.Cast<TabItem>().Select(t => (IBasePage)t.Content).ToArray();

        private static UObjBase[] Settings => ConfigDockPage.WorkingUAV.UObjAdmin.Objs
            .Where(o => o.Attri.Cfg == UAttri.CfgType.READ_WRITE).ToArray();

        private void Render()
        {
            foreach (var page in PageList) page.RenderSetting();
        }

        private void OnReadClick(object sender, RoutedEventArgs e) =>
            Run(((UAVItem)ConfigDockPage.WorkingUAV).NewTransactReadUObj(Settings), Render);

        private void OnWriteClick(object sender, RoutedEventArgs e)
        {
            try
            {
                foreach (var page in PageList) page.UpdateSetting();
            }
            catch (Exception ex)
            {
                TextState.Text = ex.Message;
                return;
            }
            Run(((UAVItem)ConfigDockPage.WorkingUAV).NewTransactWriteUObj(Settings, true), null);
        }

        private void Run(TransactBase trans, Action done)
        {
            trans.DoneMsg += t =>
            {
                var text = $"{t.Name}: {t.CurStatus} {t.RspError}";
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    TextState.Text = text;
                    if (t.TransactSucc) done?.Invoke();
                }));
            };
            ((UAVItem)ConfigDockPage.WorkingUAV).BeginTransact(trans);
        }
    }
}
