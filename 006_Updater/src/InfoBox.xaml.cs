/*
 * A modal message window with static Info, Warn, Error, Query, YesNo and YesNoCancel helpers. Each
 * helper builds a new InfoBox, sets its title, colors and text, logs the caption and text, and
 * blocks in ShowDialog until a button or the window closes it. The button handlers record the
 * choice in instance fields that Query and the yes/no helpers read after the dialog returns. A
 * caption left null or empty is replaced by a fixed default for each kind.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Updater
{
    /// <summary>
    /// InfoBox.xaml 的交互逻辑
    /// </summary>
    public partial class InfoBox
    {
        public enum InfoBoxResult
        {
            Yes,
            No,
            Cancel
        }

        /// <summary>
        /// The four brushes are shared by all boxes; Warn reuses the dark background brush as text
        /// color on the amber fill.
        /// </summary>
        private static readonly Brush DefForeColor =
            new SolidColorBrush(Color.FromArgb(0xff, 0x01, 0xff, 0xff));

        private static readonly Brush DefBkColor =
            new SolidColorBrush(Color.FromArgb(0xff, 0x09, 0x0e, 0x12));

        public static readonly Brush BkColorErr =
            new SolidColorBrush(Color.FromArgb(0xff, 0xF7, 0x10, 0x54));

        public static readonly Brush BkColorWarn =
            new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x9b, 0x01));

        /// <summary>
        /// Starts as Cancel so a box closed other than through a button reports Cancel from YesNo
        /// and YesNoCancel.
        /// </summary>
        private InfoBoxResult _diaResult = InfoBoxResult.Cancel;

        /// <summary>
        /// True only after the Yes button; Query returns it, so No, Cancel or closing the window
        /// all count as not confirmed.
        /// </summary>
        private bool _isConfirm;

        public InfoBox()
        {
            InitializeComponent();
            _isConfirm = false;

            BtnYes.Click += (e, s) =>
            {
                _diaResult = InfoBoxResult.Yes;
                _isConfirm = true;
                LogHelper.WriteLog(LogHelper.LogType.Info, "是");
                Close();
            };
            BtnNo.Click += (e, s) =>
            {
                _diaResult = InfoBoxResult.No;
                LogHelper.WriteLog(LogHelper.LogType.Info, "否");
                Close();
            };
            BtnCancel.Click += (e, s) =>
            {
                _diaResult = InfoBoxResult.Cancel;
                LogHelper.WriteLog(LogHelper.LogType.Info, "取消");
                Close();
            };

            // 消息窗口的Owner必须是本程序的窗体
            if (Application.Current.MainWindow != this)
            {
                // When a box is the first window created, WPF makes it the main window, and
                // setting a window as its own owner throws; the check skips the owner in that
                // case, as when App_OnStartup shows a warning before any other window.
                Owner = Application.Current.MainWindow;
            }
        }

        public static void Info(string text, string caption = null)
        {
            string mCaption = string.IsNullOrEmpty(caption) ? "信息" : caption;

            InfoBox infoBox = new InfoBox();
            infoBox.Title = mCaption;
            infoBox.LabInfo.Content = text;
            infoBox.LabInfo.Background = DefBkColor;
            infoBox.LabInfo.Foreground = DefForeColor;

            LogHelper.WriteLog(LogHelper.LogType.Info, mCaption + "：" + text);
            infoBox.ShowDialog();
        }

        public static void Warn(string text, string caption = null)
        {
            string mCaption = string.IsNullOrEmpty(caption) ? "警告" : caption;

            InfoBox infoBox = new InfoBox();
            infoBox.Title = mCaption;
            infoBox.LabInfo.Content = text;
            infoBox.LabInfo.Background = BkColorWarn;
            infoBox.LabInfo.Foreground = DefBkColor;

            LogHelper.WriteLog(LogHelper.LogType.Warn, mCaption + "：" + text);
            infoBox.ShowDialog();
        }

        public static void Error(string text, string caption = null)
        {
            string mCaption = string.IsNullOrEmpty(caption) ? "错误" : caption;

            InfoBox infoBox = new InfoBox();
            infoBox.Title = mCaption;
            infoBox.LabInfo.Background = BkColorErr;
            infoBox.LabInfo.Foreground = DefForeColor;
            infoBox.LabInfo.Content = text;

            LogHelper.WriteLog(LogHelper.LogType.Error, mCaption + "：" + text);
            infoBox.ShowDialog();
        }

        public static bool Query(string text, string caption = null)
        {
            string q = string.IsNullOrEmpty(caption) ? "询问" : caption;

            InfoBox infoBox = new InfoBox()
            {
                Title = q,
                LabInfo =
                {
                    Background = DefBkColor,
                    Foreground = DefForeColor,
                    Content = text
                }
            };

            LogHelper.WriteLog(LogHelper.LogType.Info, q + "：" + text);
            infoBox.BtnYes.Visibility = Visibility.Visible;
            infoBox.ShowDialog();
            // Read after ShowDialog returns; the window is closed but the instance and its fields
            // are still reachable.
            return infoBox._isConfirm;
        }

        public static InfoBoxResult YesNo(string text, string caption = null)
        {
            string q = string.IsNullOrEmpty(caption) ? "询问" : caption;

            // The yes/no helpers put the text in TextInfo rather than LabInfo and hide the close
            // button, so the user answers through the buttons.
            InfoBox infoBox = new InfoBox()
            {
                Title = q,
                ShowCloseButton = false,
                LabInfo =
                {
                    Background = DefBkColor,
                    Foreground = DefForeColor,
                },
                TextInfo =
                {
                    Text = text,
                }
            };

            LogHelper.WriteLog(LogHelper.LogType.Info, q + "：" + text);

            infoBox.Icon = infoBox.FindResource("ImgQuery") as DrawingImage;
            infoBox.BtnYes.Visibility = Visibility.Visible;
            infoBox.BtnNo.Visibility = Visibility.Visible;
            // Cancel is collapsed so the choices are Yes and No, unless the window is closed some
            // other way, which yields the default Cancel.
            infoBox.BtnCancel.Visibility = Visibility.Collapsed;
            infoBox.ShowDialog();
            return infoBox._diaResult;
        }

        public static InfoBoxResult YesNoCancel(string text, string caption = null)
        {
            string q = string.IsNullOrEmpty(caption) ? "询问" : caption;

            InfoBox infoBox = new InfoBox()
            {
                Title = q,
                ShowCloseButton = false,
                LabInfo =
                {
                    Background = DefBkColor,
                    Foreground = DefForeColor,
                },
                TextInfo =
                {
                    Text = text,
                }
            };

            LogHelper.WriteLog(LogHelper.LogType.Info, q + "：" + text);

            infoBox.Icon = infoBox.FindResource("ImgQuery") as DrawingImage;
            infoBox.BtnYes.Visibility = Visibility.Visible;
            infoBox.BtnNo.Visibility = Visibility.Visible;
            infoBox.BtnCancel.Visibility = Visibility.Visible;
            infoBox.ShowDialog();
            return infoBox._diaResult;
        }
    }
}
