/*
 * Builds modal, top-most message windows centred on the application's main window, in info,
 * warning, error and question styles. Each static helper runs on the UI thread through
 * Dispatcher.Invoke, builds a box, hides the buttons its style does not use, and blocks in
 * ShowDialog until the box closes. The question helpers then return the result that a button click
 * handler stored before closing. InfoSize is a shared count of boxes open through most helpers,
 * and the static brushes are shared by every instance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using App = System.Windows.Application;

namespace HostShare.GUI {
    /// <summary>
    /// InfoBox.xaml 的交互逻辑
    /// </summary>
    public partial class InfoBox : MetroWindow {
        /// <summary>
        /// Button handlers set this before closing. Closing from the title bar leaves it at the
        /// enum's default value, None.
        /// </summary>
        private InfoBoxResult _diaResult;
        /// <summary>
        /// Caption text colour for most styles; Warn uses the dark DefBkColor instead so the label
        /// reads on its orange background.
        /// </summary>
        readonly private static Brush DefForeColor = new SolidColorBrush(Color.FromArgb(0xFF, 0x01, 0xFF, 0xFF));
        readonly private static Brush DefBkColor = new SolidColorBrush(Color.FromArgb(0xFF, 0x09, 0x0E, 0x12));
        /// <summary>
        /// Window backgrounds per style: info and question boxes use BkColorInfo, Error and
        /// ShowError use BkColorErr, and Warn uses BkColorWarn.
        /// </summary>
        static public readonly Brush BkColorInfo = new SolidColorBrush(Color.FromArgb(0xFF, 0x01, 0xFE, 0xFC));
        static public readonly Brush BkColorErr = new SolidColorBrush(Color.FromArgb(0xFF, 0xF7, 0x10, 0x54));
        static public readonly Brush BkColorWarn = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x9B, 0x01));

        /// <summary>
        /// Set by the level constructor; being static, each such construction overwrites the one
        /// value seen by all boxes.
        /// </summary>
        public static int Level = 0;
        /// <summary>
        /// Raised before and lowered after ShowDialog in Info, Warn, Error, YesNo and YesNoCancel,
        /// so it is at least 1 while one of these boxes is up, and a box opened from inside another
        /// pushes it to 2.
        /// </summary>
        public static int InfoSize = 0;

        public InfoBox() {
            InitializeComponent();
        }

        /// <summary>
        /// A Yes/No box over the main window; ShowDialog returns the answer.
        /// </summary>
        public InfoBox(int level, string text) : this() {
            Level = level;
            // The chained assignment sets Title first, then copies the same string into the
            // caption label.
            LabInfo.Content = Title = "MESSAGE FOR USER";
            LabInfo.Foreground = DefForeColor;
            TextInfo.Text = text;
            Background = BkColorInfo;
            BtnCancel.Visibility = Visibility.Collapsed;
            Owner = App.Current.MainWindow;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Topmost = true;
        }

        /// <summary>
        /// Hides Window.ShowDialog, which returns bool?; it is used only when the call goes through
        /// an InfoBox reference, and it reads _diaResult after the blocking base call returns.
        /// </summary>
        public new InfoBoxResult ShowDialog() {
            base.ShowDialog();
            return _diaResult;
        }

        /// <summary>
        /// These three overloads route to Info, so each shows a buttonless box owned by the main
        /// window.
        /// </summary>
        public static void Show(string text) => Info(text);

        public static void Show(Window owner, string text) => Info(text);

        public static void ShowDialog(string text) => Info(text);

        /// <summary>
        /// Example: YesNo goes to YesNo and returns the user's choice; any value other than YesNo
        /// or YesNoCancel shows an Info box and reports OK whatever the user did.
        /// </summary>
        public static InfoBoxResult Show(string text, InfoBoxButtons buttons) {
            if (buttons == InfoBoxButtons.YesNo)
                return YesNo(text);
            if (buttons == InfoBoxButtons.YesNoCancel)
                return YesNoCancel(text);
            Info(text);
            return InfoBoxResult.OK;
        }

        /// <summary>
        /// Caption comes first here but is the second parameter of YesNo, so the arguments are
        /// swapped on the way through.
        /// </summary>
        public static InfoBoxResult OpenInfoBox(string caption, string text) => YesNo(text, caption);
        public static void Info(string text,string caption=null) {
            // Invoke runs the lambda on the UI thread and waits, so a caller on a worker thread
            // blocks until the user closes the box.
            App.Current.Dispatcher.Invoke(() => {
                var x = new InfoBox() {
                    LabInfo = {
                        Content = caption??"MESSAGE",
                        Foreground = DefForeColor
                    },
                    Title = caption?? "MESSAGE",
                    TextInfo = { Text = text },
                    Background = BkColorInfo,
                };
                // With every button collapsed, the box is dismissed without any click handler
                // running, so no result is recorded.
                x.BtnYes.Visibility = x.BtnNo.Visibility = x.BtnCancel.Visibility = Visibility.Collapsed;
                x.Owner = App.Current.MainWindow;
                x.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                x.Topmost = true;
                ++InfoSize;
                x.ShowDialog();
                --InfoSize;
            });
        }
        public static void Warn(string text,string caption=null) {
            App.Current.Dispatcher.Invoke(() => {
                var x = new InfoBox() {
                    LabInfo = {
                        Content = caption?? "WARNING FOR USER",
                        Foreground = DefBkColor
                    },
                    Title = caption?? "WARNING FOR USER",
                    TextInfo = { Text = text },
                    Background = BkColorWarn,
                };
                x.BtnYes.Visibility = x.BtnNo.Visibility = x.BtnCancel.Visibility = Visibility.Collapsed;
                x.Owner = App.Current.MainWindow;
                x.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                x.Topmost = true;
                ++InfoSize;
                x.ShowDialog();
                --InfoSize;
            });
        }
        public static void Error(string text,string caption=null) {
             App.Current.Dispatcher.Invoke(() => {
                    var x = new InfoBox {
                        LabInfo = {
                            Content = caption ?? "ERROR FOR USER",
                            Foreground = DefForeColor
                        },
                        Title = caption?? "ERROR FOR USER",
                        TextInfo = { Text = text },
                        Background = BkColorErr,
                    };
                    x.BtnYes.Visibility = x.BtnNo.Visibility = x.BtnCancel.Visibility = Visibility.Collapsed;
                    x.Owner = App.Current.MainWindow;
                    x.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    x.Topmost = true;
                    ++InfoSize;
                    x.ShowDialog();
                    --InfoSize;
                });
        }

        /// <summary>
        /// Same box as Error, except that InfoSize is left unchanged while it is open.
        /// </summary>
        public static void ShowError(string text,string caption=null) {
            App.Current.Dispatcher.Invoke(() => {
                var x = new InfoBox {
                    LabInfo = {
                        Content = caption ?? "ERROR FOR USER",
                        Foreground = DefForeColor
                    },
                    Title = caption?? "ERROR FOR USER",
                    TextInfo = { Text = text },
                    Background = BkColorErr,
                };
                x.BtnYes.Visibility = x.BtnNo.Visibility = x.BtnCancel.Visibility = Visibility.Collapsed;
                x.Owner = App.Current.MainWindow;
                x.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                x.Topmost = true;
                x.ShowDialog();
            });
        }

        public static InfoBoxResult YesNo(string text,string caption=null) {
            // Captured by the lambda; since Invoke is synchronous, it is filled in before the
            // return below reads it.
            InfoBoxResult ret = InfoBoxResult.None;
            App.Current.Dispatcher.Invoke(() => {
                // Cancel is collapsed, leaving Yes and No; the result is Yes, No, or None when the
                // box is closed without a button.
                var x = new InfoBox {
                    LabInfo = {
                        Content = caption ?? "MESSAGE FOR USER",
                        Foreground = DefForeColor,
                    },
                    Title = caption?? "MESSAGE FOR USER",
                    BtnCancel = { Visibility = Visibility.Collapsed },
                    TextInfo = { Text = text },
                    Background = BkColorInfo,
                };
                x.Owner = App.Current.MainWindow;
                x.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                x.Topmost = true;
                ++InfoSize;
                x.ShowDialog();
                --InfoSize;
                // Read after ShowDialog returns; the closed window object still holds the field.
                ret = x._diaResult;
            });
            return ret;
        }
        public static InfoBoxResult YesNoCancel(string text,string caption=null) {
            InfoBoxResult ret = InfoBoxResult.None;
            App.Current.Dispatcher.Invoke(() => {
                // No is collapsed here, so the choices are Yes and Cancel, plus None when the box
                // is closed without a button.
                var x = new InfoBox {
                    LabInfo = {
                        Content = caption ?? "MESSAGE FOR USER",
                        Foreground = DefForeColor
                    },
                    Title = caption ?? "MESSAGE FOR USER",
                    BtnNo = { Visibility = Visibility.Collapsed },
                    TextInfo = { Text = text },
                    Background = BkColorInfo,
                };
                x.Owner = App.Current.MainWindow;
                x.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                x.Topmost = true;
                ++InfoSize;
                x.ShowDialog();
                --InfoSize;
                ret = x._diaResult;
            });
            return ret;
        }

        /// <summary>
        /// Each handler stores its result before Close, so the result is in place when ShowDialog
        /// returns to its caller.
        /// </summary>
        private void BtnYes_Click(object sender,RoutedEventArgs e) {
            _diaResult = InfoBoxResult.Yes;
            Close();
        }

        private void BtnNo_Click(object sender,RoutedEventArgs e) {
            _diaResult = InfoBoxResult.No;
            Close();
        }

        private void BtnCancel_Click(object sender,RoutedEventArgs e) {
            _diaResult = InfoBoxResult.Cancel;
            Close();
        }
    }
}
