/*
 * Shows a window tied to the currently selected device. On construction it subscribes to the
 * shared log-download manager's device-change event and sets the main window as its owner. It
 * closes itself when that device is reported removed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MahApps.Metro.Controls;

using Component;
namespace HostShare.GUI
{
    /// <summary>
    /// Interaction logic for WinLogDownload.xaml
    /// </summary>
    public partial class WinLogDownload : MetroWindow
    {
        private int _mPluginCnt;

        public WinLogDownload()
        {
            InitializeComponent();

            ShareData.MngLogDownLoadInterface.DevChanged += OnDevChangedEvent;
            Owner = ShareData.PobjVehModel.MainWin;

            if (ShareData.MngLogDownLoadInterface.CheckDevConected())
            {
                ImageBrush surveyImageBrush = new ImageBrush();
                Uri uri = new Uri(ShareData.RunningPath + "\\Config\\Image\\IconSend.png", UriKind.Absolute);
                BitmapImage logoBitImg = new BitmapImage(uri);
                surveyImageBrush.ImageSource = logoBitImg;
                surveyImageBrush.Stretch = Stretch.Uniform;
            }

        }

        /// <summary>
        /// Close window if com has lost
        /// </summary>
        private void OnDevChangedEvent(string devName, bool isRemove)
        {
            // This is a substring match on the device name, so a reported name such as "COM3
            // (USB)" matches a current device named "COM3". Insertion events, where isRemove is
            // false, never close the window.
            if (devName.Contains(ShareData.PobjVehModel.CurrDev.Name) && isRemove)
            {
                Close();
            }
        }
    }
}
