/*
 * A modal MetroWindow message box with two static entry points that build, configure and show an
 * instance. Warn leaves one acknowledge button and returns nothing. YesNo collapses two buttons
 * and returns the choice recorded in _diaResult. Each button handler stores its result and sets
 * DialogResult, which closes the dialog and lets ShowDialog return. A static constructor creates
 * the shared brushes once for the type.
 */
using System.Windows;
using System.Windows.Media;
using MahApps.Metro.Controls;
using MessageBoxOptions = System.Windows.MessageBoxOptions;

namespace HostShare.GUI
{
    public partial class WarnInfoBox : MetroWindow
    {
        /// <summary>
        /// Public shared brushes for callers, assigned in the static constructor.
        /// </summary>
        public static readonly Brush BkColorInfo;
        public static readonly Brush BkColorErr;
        public static readonly Brush BkColorWarn;

        private static readonly Brush DefForeColor;
        private static readonly Brush DefBkColor;

        /// <summary>
        /// Set only by the click handlers; if the window closes without one running, it keeps
        /// InfoBoxResult's default value.
        /// </summary>
        private InfoBoxResult _diaResult;

        public WarnInfoBox()
        {
            InitializeComponent();
        }

        public static void Warn(string text, string caption = null)
        {
            // Every button except BtnYes1 is collapsed; IsCancel lets the Escape key activate
            // BtnYes1 as well as a mouse click.
            var msg = new WarnInfoBox
            {
                ShowCloseButton = false,
                ShowMinButton = false,
                ShowMaxRestoreButton = false,
                BtnNo = {Visibility = Visibility.Collapsed},
                BtnYes = {Visibility = Visibility.Collapsed},
                BtnCancel1 = {Visibility = Visibility.Collapsed},
                Title = caption,
                TextInfo = {Text = text},
                Topmost = true,
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                WindowStyle = WindowStyle.SingleBorderWindow,
                BtnYes1 =
                {
                    IsCancel = true
                }
            };

            msg.ShowInTaskbar = false;
            // Any minimised or maximised main window is set back to Normal before the dialog is
            // shown over it.
            if (msg.Owner != null)
                msg.Owner.WindowState = WindowState.Normal;
            // Blocks the caller until a handler or the window closes the dialog.
            msg.ShowDialog();
        }

        public static InfoBoxResult YesNo(string text, string caption = null)
        {
            // Only BtnYes and BtnNo are collapsed here, so of the handlers below only BtnYes1 (OK)
            // and BtnCancel1 (Cancel) can fire through buttons the code leaves visible.
            var msg = new WarnInfoBox
            {
                ShowCloseButton = false,
                ShowMinButton = false,
                ShowMaxRestoreButton = false,
                BtnYes = {Visibility = Visibility.Collapsed},
                BtnNo = {Visibility = Visibility.Collapsed},
                Title = caption,
                TextInfo = {Text = text},
                Topmost = true,
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                WindowStyle = WindowStyle.SingleBorderWindow
            };
            msg.ShowInTaskbar = false;
            msg.ShowDialog();
            // Read after ShowDialog returns; the window is closed, but its fields can still be
            // read.
            return msg._diaResult;
        }

        #region 事件定义

        private void BtnYes1_Click(object sender, RoutedEventArgs e)
        {
            _diaResult = InfoBoxResult.OK;
            // Setting DialogResult on a modal window closes it, and ShowDialog returns this value.
            DialogResult = true;
        }

        private void BtnNo_Click(object sender, RoutedEventArgs e)
        {
            _diaResult = InfoBoxResult.No;
            DialogResult = false;
        }

        private void BtnCancel1_Click(object sender, RoutedEventArgs e)
        {
            _diaResult = InfoBoxResult.Cancel;
            DialogResult = false;
        }

        #endregion

        /// <summary>
        /// Runs once, before the type is first used, so the readonly brushes exist before any
        /// dialog is built.
        /// </summary>
        static WarnInfoBox()
        {
            DefForeColor = new SolidColorBrush(Color.FromArgb(0xff, 0x01, 0xff, 0xff));
            DefBkColor = new SolidColorBrush(Color.FromArgb(0xff, 0x09, 0x0e, 0x12));

            BkColorInfo = new SolidColorBrush(Color.FromArgb(0xff, 0x01, 0xfe, 0xfc));
            BkColorErr = new SolidColorBrush(Color.FromArgb(0xff, 0xf7, 0x10, 0x54));
            BkColorWarn = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x9b, 0x01));
        }
    }
}
