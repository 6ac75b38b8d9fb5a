using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using MahApps.Metro.Controls;

namespace Planner
{
    /// <summary>
    /// Start window: shows the start pictures in turn and what the host asked to open; 开始规划
    /// opens the main window, which from then on is the one whose closing ends the program.
    /// </summary>
    public partial class WndStart : MetroWindow
    {
        private readonly DispatcherTimer _mTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
        private string[] _mPics = new string[0];
        private int _mIndex;
        private bool _mStarted;

        public WndStart()
        {
            InitializeComponent();
            _mTimer.Tick += (s, e) => ShowPic(_mIndex + 1);
            Closed += (s, e) =>
            {
                _mTimer.Stop();
                // Closed without starting: nothing else is open, so the program ends here.
                if (!_mStarted)
                    Application.Current.Shutdown();
            };
        }

        /// <summary>
        /// pics: a folder of pictures, or picture files separated by ';'.
        /// </summary>
        public void SlideShow(string pics)
        {
            _mPics = (Directory.Exists(pics) ? Directory.GetFiles(pics) : (pics ?? "").Split(';'))
                .Where(File.Exists).ToArray();
            ShowPic(0);
            if (_mPics.Length > 1)
                _mTimer.Start();
        }

        private void ShowPic(int index)
        {
            if (_mPics.Length == 0)
                return;
            _mIndex = index % _mPics.Length;
            ImgSlide.Source = new BitmapImage(new Uri(Path.GetFullPath(_mPics[_mIndex])));
        }

        public void RemindUser()
        {
            var args = StartArgs.Current;
            TxtRemind.Text = string.IsNullOrEmpty(args.Project)
                ? "未指定工程：请在地面站打开工程后再启动智能规划。"
                : $"工程：{args.Project}    作业：{args.Survey}";
        }

        private void OnStartClick(object sender, RoutedEventArgs e)
        {
            _mStarted = true;
            var main = new MainWindow();
            Application.Current.MainWindow = main;
            main.Show();
            Close();
        }

        private void OnExitClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
