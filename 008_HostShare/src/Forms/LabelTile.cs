using System;
using System.Threading;
using System.Windows;

namespace HostShare.Forms
{
    /// <summary>
    /// A long job with a progress label: Start runs TileExcuteEvevt on a worker thread while a small
    /// window shows ActText and ActProcess; TileCloseEvent runs on the UI thread when the job has
    /// ended, and an error of the job is shown.
    /// </summary>
    public class LabelTile
    {
        private readonly System.Windows.Controls.TextBlock _mText = new System.Windows.Controls.TextBlock { Margin = new Thickness(10) };
        private string _mActText = "";
        private string _mActProcess = "";

        public event EventHandler TileExcuteEvevt;

        public event EventHandler TileCloseEvent;

        public string ActText
        {
            get => _mActText;
            set
            {
                _mActText = value;
                Show();
            }
        }

        public string ActProcess
        {
            get => _mActProcess;
            set
            {
                _mActProcess = value;
                Show();
            }
        }

        public void Start()
        {
            var dispatcher = Application.Current.Dispatcher;
            var window = new Window { Title = "处理中", Width = 360, Height = 120, Content = _mText, Owner = Application.Current.MainWindow };
            window.Show();
            new Thread(() =>
            {
                Exception error = null;
                try
                {
                    TileExcuteEvevt?.Invoke(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                dispatcher.Invoke(() =>
                {
                    window.Close();
                    if (error != null) MessageBox.Show(error.Message, "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                    TileCloseEvent?.Invoke(this, EventArgs.Empty);
                });
            }) { IsBackground = true, Name = "LabelTile" }.Start();
        }

        private void Show()
        {
            var text = $"{_mActText}\n{_mActProcess}";
            _mText.Dispatcher.BeginInvoke(new Action(() => _mText.Text = text));
        }
    }
}
