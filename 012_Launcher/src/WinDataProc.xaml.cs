/*
 * A borderless window of buttons, each of which starts an external tool through StartApp. The
 * tools live either in the application folder or in a subfolder of OEM. StartApp turns the file
 * name into a display name for the error message and the log. If the file is missing it reports an
 * error; otherwise it starts the process and hides this window until the process exits. Mouse
 * enter and leave handlers recolor the vector icon drawn in the hovered rectangle.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Component.Share.Language;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using MessageBox = System.Windows.MessageBox;
using Path = System.IO.Path;

namespace Launcher
{
    /// <summary>
    ///     WinDataProc.xaml 的交互逻辑
    /// </summary>
    public partial class WinDataProc
    {
        /// <summary>
        /// Root folder for bundled tools; each button adds its own subfolder under it.
        /// </summary>
        private readonly string _oemPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OEM");

        public WinDataProc()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The window has no title bar, so a press anywhere drags it. DragMove works only while the
        /// left button is down, so other buttons return first.
        /// </summary>
        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left)
                return;
            DragMove();
        }

        private void BtnMinimize_OnClick(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void BtnPpk_OnClick(object sender, RoutedEventArgs e)
        {
            StartApp(AppDomain.CurrentDomain.BaseDirectory, "PPKSolver.exe");
        }

        private void BtnCheck_OnClick(object sender, RoutedEventArgs e)
        {
            StartApp(Path.Combine(_oemPath, "lorriRo-QCheck"), "flycheckdatamainapp.exe");
        }

        private void BtnFast_OnClick(object sender, RoutedEventArgs e)
        {
            StartApp(Path.Combine(_oemPath, "OEM-QMosaic"), "QMosaic.bat");
        }

        private void BtnIntelligent_OnClick(object sender, RoutedEventArgs e)
        {
            // No arguments, so the shell-start branch runs. That branch is the only one that
            // passes appName on to the Exited handler.
            StartApp(Path.Combine(_oemPath,"lorriRo-SmartAT"), "lorriRo-SmartAT.bat",null,"GodWorkMainApp");
        }

        private void BtnFront_OnClick(object sender, RoutedEventArgs e)
        {
            // The relative path in the arguments is resolved by EOS.exe against its working
            // directory, which is the tool's own folder.
            StartApp(Path.Combine(_oemPath, "OEM-DOM"), "EOS.exe", "--customizationfile .\\..\\register\\EOS.ini -n");
        }

        private void BtnDataCopy_Click(object sender, RoutedEventArgs e)
        {
            StartApp(AppDomain.CurrentDomain.BaseDirectory, "DataAssistant.exe");
        }

        private void BtnCcBlock_Click(object sender, RoutedEventArgs e)
        {
            StartApp(AppDomain.CurrentDomain.BaseDirectory, "CCIndex.exe");
        }

        private void BtnCameraCtrl_Click(object sender, RoutedEventArgs e)
        {
            StartApp(AppDomain.CurrentDomain.BaseDirectory, "CameraControl.exe");
        }

        /// <summary>
        /// path is the tool's folder. A non-empty parameter selects the ProcessStartInfo branch,
        /// which ignores appName.
        /// </summary>
        private void StartApp(string path, string fileName, string parameter = null, string appName = null)
        {
            var filePath = Path.Combine(path, fileName);
            string prgName = "";

            // Unlisted file names leave prgName empty, so the message and log entries then show
            // only their fixed text.
            switch (fileName)
            {
                case "PPKSolver.exe":
                    prgName = "PPK解算";
                    break;
                case "flycheckdatamainapp.exe":
                    prgName = "数据质检";
                    break;
                case "QMosaic.bat":
                    prgName = "快速拼图";
                    break;
                case "lorriRo-SmartAT.bat":
                    prgName = "智能空三";
                    break;
                case "EOS.exe":
                    prgName = "正射拼图";
                    break;
                case "DataAssistant.exe":
                    prgName = "数据拷贝";
                    break;
                case "CCIndex.exe":
                    prgName = "索引生成";
                    break;
                case "CameraControl.exe":
                    prgName = "相机调参";
                    break;
            }

            // Checking first means a missing tool gives a readable message instead of an exception
            // from Process.Start.
            if (!File.Exists(filePath))
            {
                HostShare.GUI.InfoBox.Error(prgName + TR.Str("Launcher.NotSetup") + "！");
                return;
            }

            HostShare.Service.LogHelper.WriteLog(HostShare.Service.LogHelper.LogType.INFO, "启动：" + prgName);

            Process app;

            // Process.Start(string) uses the shell, which is what lets .bat files open; in this
            // branch the working directory is not set to path.
            if (string.IsNullOrEmpty(parameter))
            {
                app = Process.Start(filePath);
                // If Process.Start returns null, no handler is attached and the window stays
                // visible.
                if (app != null)
                {
                    // The window stays hidden while the tool runs. Exited fires on a worker
                    // thread, so Show is marshalled through the Dispatcher. A .bat ends at once,
                    // so the program it starts (appName) is waited for too.
                    Hide();
                    // Exited is raised only when EnableRaisingEvents is true, so it is set before
                    // the handler is attached.
                    app.EnableRaisingEvents = true;
                    app.Exited += (e, o) =>
                    {
                        if (appName != null) UpdateHelper.WaitAppExit(appName);
                        HostShare.Service.LogHelper.WriteLog(HostShare.Service.LogHelper.LogType.INFO, "关闭：" + prgName);
                        Dispatcher?.Invoke(Show);
                    };
                }
            }

            else
            {
                // Shell execute is off here so that Arguments and WorkingDirectory apply directly
                // to the started executable.
                app = Process.Start(new ProcessStartInfo
                {
                    FileName = filePath,
                    Arguments = parameter,
                    WorkingDirectory = path,
                    UseShellExecute = false
                });
                if (app != null)
                {
                    Hide();
                    app.EnableRaisingEvents = true;
                    app.Exited += (e, o) =>
                    {
                        HostShare.Service.LogHelper.WriteLog(HostShare.Service.LogHelper.LogType.INFO, "关闭：" + prgName);
                        // Dispatcher is accessed with ?. so a missing dispatcher makes the call do
                        // nothing instead of throwing.
                        Dispatcher?.Invoke(Show);
                    };
                }

            }
        }

        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Only a Rectangle whose Fill is a DrawingBrush holding a DrawingGroup is recolored;
            // any other sender is ignored.
            if (!(((sender as Rectangle)?.Fill as DrawingBrush)?.Drawing is DrawingGroup group))
                return;

            // The hover color; OnMouseLeave puts back the resting color #01FFFF.
            SetBrush(group, "#014F99");
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (!(((sender as Rectangle)?.Fill as DrawingBrush)?.Drawing is DrawingGroup group))
                return;

            SetBrush(group, "#01FFFF");
        }

        private static void SetBrush(DrawingGroup group, string color)
        {
            foreach (var item in group.Children)
            {
                // Only direct GeometryDrawing children are recolored; drawings inside nested
                // groups keep their brush. A fresh brush is parsed for each child.
                if (item is GeometryDrawing path)
                    path.Brush = (Brush)new BrushConverter().ConvertFromString(color);
            }
        }
    }
}
