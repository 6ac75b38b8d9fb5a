/*
 * Hosts the main ground-station window: it loads plug-in executables from the application folder
 * into panels or the tool menu, and it subscribes to global UAV, project and device events.
 * Property changes on the attached UAV are marshalled to the UI thread, where they update the
 * connect button, the port and baud boxes and the panel layout. Connecting builds a serial
 * description from the selected port and baud rate, and a reported connection arms a one-shot
 * timer that downloads the mission. Three helper executables run while this window is hidden.
 * Closing, once confirmed, tears down the notifier, the UAVs and any open plug-in windows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Path = System.IO.Path;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using Component.Comm;
using Component.GIS;
using Component.Share;
using Component.Share.Language;
using Component.Survey;
using Component.UAV;
using HostShare.GMap.MapUtils;
using HostShare.GUI;
using HostShare.Service;
using HostShare.UAV;
using MahApps.Metro.Controls;
using ToastNotifications;
using ToastNotifications.Core;
using ToastNotifications.Lifetime;
using ToastNotifications.Messages;
using ToastNotifications.Position;

using static Component.UAV.TransactBase;

namespace TurboGCS
{
    public partial class MainWindow : MetroWindow
    {
        /// <summary>
        /// The UAV whose property events are currently subscribed; DetachUav removes the handlers
        /// from it before AttachUav replaces it with UAVAdmin.CurUav.
        /// </summary>
        private UAVItem _mAttachUav;
        /// <summary>
        /// Plug-in windows opened by ShowFormPlugin; each one removes itself on Closed, and
        /// MainWindow_OnClosing closes whatever is still listed.
        /// </summary>
        private readonly List<MetroWindow> _mExFormPlugIn = new List<MetroWindow>();
        /// <summary>
        /// Maps each loaded plug-in instance to the assembly it came from, so ShowFormPlugin can
        /// later look up that assembly's MainWindow type.
        /// </summary>
        private readonly Dictionary<IPlugIn, Assembly> _mAssemblyDict = new Dictionary<IPlugIn, Assembly>();

        /// <summary>
        /// One-shot timer created in MainWindow_OnLoaded and started by SetConnected; it stops
        /// itself on its first tick before downloading the mission, so each Start gives exactly one
        /// download 500 ms later.
        /// </summary>
        private DispatcherTimer _mMisDownloadTmr;
        private Notifier _mNotifier;

        public MainWindow()
        {
            InitializeComponent();
            // The notifier positions toasts against this window and uses its Dispatcher, so it is
            // created right after InitializeComponent.
            InitNotifier();

            SplashForm.ShowForm();
            // Plug-ins load while the splash form is up, so each loaded title can be reported
            // through SplashForm.ShowMsg; the splash is closed in MainWindow_OnLoaded.
            LoadPlugins();

            // When another UAV is selected, the handlers move from the old UAV to the new one;
            // detaching first stops the old UAV's property changes from still reaching this
            // window.
            UAVAdmin.UavSelected += e =>
            {
                DetachUav();
                AttachUav();
            };
            // AttachUav uses UAVAdmin.CurUav without a null check, so a current UAV must already
            // exist at this point.
            AttachUav();

            if (!CfgService.IsAdmin)
                BtnSetting.Visibility = Visibility.Hidden;

            // The handler runs on the UI thread through Dispatcher.Invoke: it hides the shared
            // transfer monitor, then shows the error text in an error box.
            UAVAdmin.FirmwareError += info =>
            {
                Dispatcher?.Invoke(() =>
                {
                    UAVUtil.TransMonitor.Hide();
                    InfoBox.Error(info);
                });
            };

            var dev = new DevMonitor(this);
            dev.ChangedEvent += OnDevChangedEvent;

            UAVUtil.SetUavMode += SetUavMode;
            PrjAdmin.SurveySelEvent += name => PlanUtil.CurSurvey = name;
        }

        #region ============== 设备监测 ==============

        /// <summary>
        /// Logs every non-empty device insertion or removal, but refreshes the port list only when
        /// the name contains "COM". For example, removing a device named COM3 clears CbxPortNum and
        /// refills it from UartAdapter.PortNames.
        /// </summary>
        private void OnDevChangedEvent(string devName, bool isRemove)
        {
            if (string.IsNullOrEmpty(devName))
                return;
            LogHelper.WriteLog(LogHelper.LogType.Info, isRemove ? "移除" + devName : "插入" + devName);

            if (devName.Contains("COM"))
                InitComList();
        }

        #endregion

        #region ============== 消息提示管理 ==============

        private void InitNotifier()
        {
            _mNotifier = new Notifier(cfg =>
            {
                // Toasts are anchored to the bottom-right corner of this window, with offsets 0
                // and 28.
                cfg.PositionProvider = new WindowPositionProvider(this, Corner.BottomRight, 0, 28);

                // Each toast lives five seconds, and at most five are kept at once.
                cfg.LifetimeSupervisor =
                    new TimeAndCountBasedLifetimeSupervisor(TimeSpan.FromSeconds(5),
                        MaximumNotificationCount.FromCount(5));

                cfg.Dispatcher = Dispatcher;
            });

            // Subscribed here and removed in MainWindow_OnClosing, before the notifier is
            // disposed.
            Term.TipMsgEvent += OnTipMsgEvent;
        }


        /// <summary>
        /// Level 0 maps to information, 1 to success, 2 to warning and 3 to error; any other level
        /// shows nothing. BeginInvoke queues the toast, so the caller returns without waiting for
        /// the UI thread.
        /// </summary>
        private void OnTipMsgEvent(string msg, int level)
        {
            Dispatcher?.BeginInvoke(new Action(() =>
            {
                if (level == 0)
                    _mNotifier.ShowInformation(msg);
                if (1 == level)
                    _mNotifier.ShowSuccess(msg);
                if (2 == level)
                    _mNotifier.ShowWarning(msg);
                if (3 == level)
                    _mNotifier.ShowError(msg);
            }));
        }

        #endregion

        #region ============== UAV Monitor ==============

        /// <summary>
        /// Removes the same five handlers that AttachUav adds; when nothing is attached yet, it
        /// returns without doing anything.
        /// </summary>
        private void DetachUav()
        {
            if (null == _mAttachUav)
                return;
            _mAttachUav.Property<bool>("LiteMode").Changed -= OnPropertyChanged;
            _mAttachUav.Property<uint>("MisVer").Changed -= OnPropertyChanged;
            _mAttachUav.Property<bool>("Connected").Changed -= OnPropertyChanged;
            _mAttachUav.Property<bool>("Replay").Changed -= OnPropertyChanged;
            _mAttachUav.Property<UavOperState>("UavOperState").Changed -= OnPropertyChanged;
        }

        private void AttachUav()
        {
            _mAttachUav = UAVAdmin.CurUav;
            _mAttachUav.Property<bool>("LiteMode").Changed += OnPropertyChanged;

            _mAttachUav.Property<uint>("MisVer").Changed += OnPropertyChanged;
            _mAttachUav.Property<bool>("Connected").Changed += OnPropertyChanged;
            _mAttachUav.Property<bool>("Replay").Changed += OnPropertyChanged;
            _mAttachUav.Property<UavOperState>("UavOperState").Changed += OnPropertyChanged;
        }

        // Changed runs before the value is stored, so the handler reads it once the setter has
        // returned.
        private bool OnPropertyChanged<T>(Property<T> sender, T val)
        {
            // Only the property name is posted, so the string overload reads the stored value
            // later, once it is in place; the handler returns true for every change.
            Dispatcher?.BeginInvoke(new Action(() => OnPropertyChanged(sender.Name)));
            return true;
        }

        /// <summary>
        /// Runs on the UI thread through BeginInvoke, so the nested Dispatcher.Invoke calls execute
        /// their methods directly on the same thread.
        /// </summary>
        private void OnPropertyChanged(string name)
        {
            if ("LiteMode" == name)
            {
                // Reads the value from the attached UAV rather than from UAVAdmin.CurUav.
                var lite = _mAttachUav.Property<bool>("LiteMode").Value;
                // Width 0 hides both right panels, and 260 matches the width in the XAML.
                MainGrid.ColumnDefinitions[2].Width = new GridLength(lite ? 0 : 260);
                return;
            }

            if ("UavOperState" == name)
            {
                Dispatcher?.Invoke(SetOperState);
                return;
            }
            if ("Connected" == name)
            {
                Dispatcher?.Invoke(SetConnected);
                return;
            }
            if ("Replay" == name)
            {
                Dispatcher?.Invoke(SetReplay);
            }
        }

        /// <summary>
        /// Reads IsConnected from UAVAdmin.CurUav at the time it runs. On connect, it disables the
        /// settings button, speaks and logs the localized message, and starts the mission-download
        /// timer; during replay the whole connect branch is skipped. On disconnect, it re-enables
        /// the settings button and speaks and logs the other message.
        /// </summary>
        private void SetConnected()
        {
            if (UAVAdmin.CurUav.IsConnected)
            {
                // 与回放模式互斥
                if (UAVAdmin.CurUav.Property<bool>("Replay").Value)
                    return;

                BtnSetting.IsEnabled = false;
                string s = TR.Str("Speech.Connected");
                Speech.Speak(s);
                LogHelper.WriteLog(LogHelper.LogType.Info, s);

                // This relies on MainWindow_OnLoaded having already created the timer.
                _mMisDownloadTmr.Start();
            }
            else
            {
                BtnSetting.IsEnabled = true;
                string s = TR.Str("Speech.DisConnected");
                Speech.Speak(s);
                LogHelper.WriteLog(LogHelper.LogType.Info, s);
            }
        }

        /// <summary>
        /// Sets the connect button's enabled state and icon for each connection state. Transacting
        /// and Replaying leave the button as it was, and any unlisted value throws. The port and
        /// baud boxes are disabled only while Connecting, so Cancelling, for example, keeps them
        /// enabled.
        /// </summary>
        private void SetOperState()
        {
            var uavOperState = UAVAdmin.CurUav.Property<UavOperState>("UavOperState").Value;
            switch (uavOperState)
            {
                case UavOperState.DisConnected:
                    BtnCnnt.IsEnabled = true;
                    BtnCnntImg.Fill = (DrawingBrush) FindResource("BrushConnect");
                    break;
                case UavOperState.Connecting:
                    BtnCnnt.IsEnabled = false;
                    BtnCnntImg.Fill = (DrawingBrush) FindResource("BrushWaiting");
                    break;
                case UavOperState.Cancelling:
                    BtnCnnt.IsEnabled = true;
                    BtnCnntImg.Fill = (DrawingBrush) FindResource("BrushWaiting");
                    break;
                case UavOperState.Connected:
                    BtnCnnt.IsEnabled = true;
                    BtnCnntImg.Fill = (DrawingBrush) FindResource("BrushDisCnnt");
                    break;
                case UavOperState.Transacting:
                case UavOperState.Replaying:
                    break;
                default: throw new ArgumentOutOfRangeException();
            }
            CbxPortNum.IsEnabled = uavOperState != UavOperState.Connecting;
            CbxBaudRate.IsEnabled = uavOperState != UavOperState.Connecting;
        }

        /// <summary>
        /// In replay, it hides the connect button, the settings button and both combo boxes, and
        /// stops the LinkKeep object if there is one. Leaving replay shows the connect button and
        /// the two combo boxes again.
        /// </summary>
        private void SetReplay()
        {
            var replay = _mAttachUav.Property<bool>("Replay").Value;
            var linkKeep = _mAttachUav.Property<LinkKeep>("LinkKeep").Value;
            if (replay)
            {
                BtnCnnt.Visibility = Visibility.Hidden;
                BtnSetting.Visibility = Visibility.Hidden;
                CbxPortNum.Visibility = Visibility.Hidden;
                CbxBaudRate.Visibility = Visibility.Hidden;
                linkKeep?.Stop();
            }
            else
            {
                BtnCnnt.Visibility = Visibility.Visible;
                CbxPortNum.Visibility = Visibility.Visible;
                CbxBaudRate.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Ignores mode and opens a non-modal SetUavModel for the current UAV type, owned by this
        /// window and kept topmost; it returns true once the window has been shown.
        /// </summary>
        private bool SetUavMode(UAVItem.PrepareMode mode)
        {
            Dispatcher?.Invoke(() =>
            {
                Window win = new SetUavModel(UAVAdmin.CurUav.UavType) {Owner = this, Topmost = true};
                win.Show();
            });
            return true;
        }

        #endregion

        #region ============== Event Handle ==============

        /// <summary>
        /// Fills the port list and creates the mission-download timer, then closes the splash form
        /// opened in the constructor.
        /// </summary>
        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            // 填写通讯配置
            InitComList();
            _mMisDownloadTmr = new DispatcherTimer {Interval = TimeSpan.FromMilliseconds(500)};
            _mMisDownloadTmr.Tick += (r, p) =>
            {
                _mMisDownloadTmr.Stop();
                UAVUtil.DownloadMission();
            };
            SplashForm.CloseForm();
        }

        /// <summary>
        /// Rebuilds the list from UartAdapter.PortNames and selects the first entry, so any earlier
        /// selection is lost; with no ports the box stays empty, and BtnConnect_Click then shows
        /// its warning.
        /// </summary>
        private void InitComList()
        {
            CbxPortNum.Items.Clear();
            foreach (string portName in UartAdapter.PortNames)
            {
                CbxPortNum.Items.Add(portName);
            }
            if (CbxPortNum.Items.Count > 0)
                CbxPortNum.SelectedIndex = 0;
        }

        /// <summary>
        /// Refreshing on every mouse down also picks up ports that appeared without a device event.
        /// </summary>
        private void CbxPortNum_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            InitComList();
        }

        #endregion

        #region ============== 插件消息管理 ==============

        /// <summary>
        /// Finds executables in the base directory, loads each assembly and creates the type named
        /// by PlugInName.TypeName. Only instances implementing IPlugIn are kept, and admin-only
        /// plug-ins are skipped for non-admin users. An exception from one file is logged as a
        /// warning, and loading continues with the next file. The About item is added after the
        /// loop, so it always ends the tool menu.
        /// </summary>
        private void LoadPlugins()
        {
            MenuTool.Items.Clear();

            string dir = AppDomain.CurrentDomain.BaseDirectory;
            var plugList = PluginService.Find(dir, "*.exe");

            foreach (var pgName in plugList)
            {
                try
                {
                    var assembly = Assembly.LoadFrom(Path.Combine(dir, pgName));
                    string ns = PlugInName.TypeName(pgName);
                    var typ = assembly.GetType(ns);
                    if (null == typ) continue;

                    if (!(Activator.CreateInstance(typ) is IPlugIn plugIn)) continue;

                    if (plugIn.NeedAdmin && !CfgService.IsAdmin) continue;
                    _mAssemblyDict.Add(plugIn, assembly);


                    PluginService.PlugInsList.Add(plugIn);

                    string str = TR.Str("Global.LoadPlugin") + " : " + plugIn.Title;
                    SplashForm.ShowMsg(str);
                    LogHelper.WriteLog(LogHelper.LogType.Info, str);

                    LoadDockWidget(plugIn);
                }
                catch (Exception e)
                {
                    ExShell.Warn("Pass DLL :" + e);
                    LogHelper.WriteLog(LogHelper.LogType.Warn, "插件加载错误：", e);
                }
            }

            // Other code can open a plug-in window by name through PluginService.StartEvent: the
            // first plug-in whose ToString equals nm receives the tag, and an unknown name does
            // nothing.
            PluginService.StartEvent += (nm, tag) =>
            {
                foreach (var plugIn in PluginService.PlugInsList)
                {
                    if (plugIn.ToString() == nm)
                    {
                        ShowFormPlugin(plugIn, tag);
                        break;
                    }
                }
            };

            var mi = new MenuItem
            {
                Header = "关于...",
                Icon = new Rectangle
                {
                    Fill = (FindResource("BrushAbout") as DrawingBrush),
                    Width = 20,
                    Height = 20,
                    Margin = new Thickness(10, 0, 0, 0)
                }
            };
            mi.Click += (e, p) =>
            {
                Window win = new WinAbout {Owner = this};
                win.ShowDialog();
            };

            MenuTool.Items.Add(mi);
        }

        /// <summary>
        /// 添加插件Logo到工具栏
        /// </summary>
        /// <param name="plugIn"></param>
        private void LoadDockWidget(IPlugIn plugIn)
        {
            // Placement depends on whether the title contains a localized view name: the real-time
            // view goes to RightPanel1, the meter view to RightPanel2 and the GIS view to the
            // center. Other plug-ins without a Ctrl become tool-menu items that carry the plug-in
            // in Tag, while a plug-in that has a Ctrl but no matching title is placed nowhere.
            if (plugIn.Title.Contains(TR.Str("RTView.Text")))
            {
                RightPanel1.Children.Add(plugIn.Ctrl);
            }
            else if (plugIn.Title.Contains(TR.Str("MeterView.Text")))
            {
                RightPanel2.Children.Add(plugIn.Ctrl);
            }
            else if (plugIn.Title.Contains(TR.Str("GISView.Text")))
            {
                CenterPanel.Children.Add(plugIn.Ctrl);
            }
            else if(null == plugIn.Ctrl)
            {
                var mi = new MenuItem
                {
                    Header = plugIn.Title,
                    Tag = plugIn
                };
                if (plugIn.Logo != null)
                    mi.Icon = new Rectangle
                    {
                        Fill = new ImageBrush(plugIn.Logo),
                        Width = 20,
                        Height = 20,
                        Margin = new Thickness(10, 0, 0, 0)
                    };
                mi.Click += OnPlugInItemClick;
                MenuTool.Items.Add(mi);
            }
        }

        /// <summary>
        /// The planner, PPK solver and firmware titles launch their own executables, and every
        /// other plug-in opens its window through ShowFormPlugin. These checks use exact equality
        /// with the localized title, unlike the Contains test used for docking.
        /// </summary>
        private void OnPlugInItemClick(object sender, RoutedEventArgs e)
        {
            if (!(((MenuItem) sender).Tag is IPlugIn plugIn)) 
                return;
            if (plugIn.Title == TR.Str("Planner.Text"))
            {
                StartPlanner();
                return;
            }
            if (plugIn.Title == TR.Str("PPKSolver.Text"))
            {
                StartPpk();
                return;
            }
            if (plugIn.Title ==  TR.Str("Firmware.Text"))
            {
                StartFirmware();
                return;
            }
            ShowFormPlugin(plugIn);
        }

        /// <summary>
        /// If a tray entry already carries the plug-in's title, its window is brought back instead
        /// of creating another one. Otherwise, the type named after the assembly file without its
        /// extension plus ".MainWindow" is created, registered with the tray and the open-window
        /// list, and shown with tag stored in its Tag.
        /// </summary>
        private void ShowFormPlugin(IPlugIn plugIn, object tag = null)
        {
            // 插件已经启动
            var rect = TrayBar.mTrayList.Find(r => r.ToolTip as string == plugIn.Title);
            if (null != rect)
            {
                if (!(rect.Tag is MetroWindow metWin))
                    return;
                // 前窗口被关闭时必须Show()，避免变灰
                if (!metWin.IsVisible)
                    metWin.Show();
                if (metWin.WindowState == WindowState.Minimized)
                    metWin.WindowState = WindowState.Normal;
                return;
            }
            
            // The indexer throws if plugIn was not registered by LoadPlugins.
            Assembly assembly = _mAssemblyDict[plugIn];
            string plugName = Path.GetFileName(assembly.CodeBase);
            // Dropping the last four characters removes the extension; for example, "Viewer.exe"
            // becomes "Viewer", and the type name becomes "Viewer.MainWindow".
            plugName = plugName.Substring(0, plugName.Length - 4);

            string typeName = plugName + ".MainWindow";
            var typ = assembly.GetType(typeName);
            if (null == typ) return;

            var obj = Activator.CreateInstance(typ);
            if (!(obj is MetroWindow newForm)) return;

            newForm.Owner = this;
            newForm.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // On close, the window leaves both the list and the tray, so the next ShowFormPlugin
            // call for this plug-in creates a fresh instance.
            newForm.Closed += (e, r) =>
            {
                _mExFormPlugIn.Remove(newForm);
                TrayBar.RemoveTray(newForm, plugIn);
                LogHelper.WriteLog(LogHelper.LogType.Info, "关闭：" + plugIn.Title);
            };

            if (!_mExFormPlugIn.Contains(newForm)) _mExFormPlugIn.Add(newForm);

            TrayBar.CreateTray(newForm, plugIn);

            // Replayer windows are placed 24 units from the top and centered horizontally against
            // this window's width, instead of using the owner-centered default.
            if (typeName.Contains("Replayer"))
            {
                newForm.WindowStartupLocation = WindowStartupLocation.Manual;
                newForm.Top = 24;
                newForm.Left = (Width - newForm.Width) / 2;
            }

            newForm.Tag = tag;
            newForm.Show();
            LogHelper.WriteLog(LogHelper.LogType.Info, "打开：" + plugIn.Title);
        }

        /// <summary>
        /// Starts Planner.exe with latitude, longitude, project name and survey joined by
        /// semicolons; a null position leaves the first two fields empty. This window hides while
        /// the process runs. When the process exits, the current project is reloaded on the UI
        /// thread before the window is shown again.
        /// </summary>
        private void StartPlanner()
        {
            // 启动智能规划调度器

            string planFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Planner.exe");
            if (!File.Exists(planFile))
            {
                InfoBox.Error(TR.Str("Planner.Text")+TR.Str("Launcher.NotSetup")+"！");
                return;
            }
            LogHelper.WriteLog(LogHelper.LogType.Info, "启动：智能规划");
            PlanTaskUtil.MissionStart(PlanTaskUtil.PanelStatus.SmartPlan);

            // /Latitude/Longitude/项目名/作业
            AbsPos pos = UAVAdmin.CurUav.Property<AbsPos>("Pos").Value;
            ProcessStartInfo psi = new ProcessStartInfo(planFile)
            {
                Arguments = $"{pos?.Lat};{pos?.Lng};{PrjAdmin.CurItem.Name};{PlanUtil.CurSurvey}",
                UseShellExecute = false
            };

            var process = Process.Start(psi);
            if (process != null)
            {
                Hide();
                process.EnableRaisingEvents = true; //允许产生exite事件
                // Process.Exited is raised on a thread-pool thread, which is why the reload and
                // Show go through Dispatcher.Invoke.
                process.Exited += (e, p) =>
                {
                    LogHelper.WriteLog(LogHelper.LogType.Info, "关闭：智能规划");
                    Dispatcher?.Invoke(() =>
                    {
                        // 重新加载项目
                        PrjAdmin.CurItem = PrjAdmin.Reload(PrjAdmin.CurItem);
                        PrjAdmin.PrjItemReload(PrjAdmin.CurItem);

                        Show();
                    });
                };
            }
        }

        /// <summary>
        /// Uses the same hide-and-restore pattern as StartPlanner, but passes no arguments and does
        /// not reload the project.
        /// </summary>
        private void StartPpk()
        {
            // 启动坐标计算器
            string ppkFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PPKSolver.exe");
            if (!File.Exists(ppkFile))
            {
                InfoBox.Error(TR.Str("PPKSolver.Text") + TR.Str("Launcher.NotSetup") + "！");
                return;
            }
            LogHelper.WriteLog(LogHelper.LogType.Info, "启动：PPK解算");
            var process = Process.Start(ppkFile);
            if (process != null)
            {
                Hide();
                process.EnableRaisingEvents = true; //允许产生exite事件
                process.Exited += (e, p) =>
                {
                    LogHelper.WriteLog(LogHelper.LogType.Info, "关闭：PPK解算");
                    Dispatcher?.Invoke(Show);
                };
            }
        }

        /// <summary>
        /// Uses the same pattern for Firmware.exe: an error box if the file is absent, otherwise
        /// this window stays hidden until the process exits.
        /// </summary>
        private void StartFirmware()
        {
            string firmwareFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Firmware.exe");
            if (!File.Exists(firmwareFile))
            {
                InfoBox.Error(TR.Str("Firmware.Text") + TR.Str("Launcher.NotSetup") + "！");
                return;
            }
            LogHelper.WriteLog(LogHelper.LogType.Info, "启动：固件升级");
            var process = Process.Start(firmwareFile);
            if (process != null)
            {
                Hide();
                process.EnableRaisingEvents = true; //允许产生exite事件
                process.Exited += (e, p) =>
                {
                    LogHelper.WriteLog(LogHelper.LogType.Info, "关闭：固件升级");
                    Dispatcher?.Invoke(Show);
                };
            }
        }
        #endregion

        private void OnMenuPrjClick(object sender, RoutedEventArgs e)
        {
            // Opens the project browser as a modal dialog owned by this window.
            new HostShare.Survey.PrjBrowser { Owner = this }.ShowDialog();
        }

        #region ============== UAV 快捷功能 ==============
        /// <summary>
        /// 打开无人机管理对话框
        /// </summary>
        private void OnBtnSettingClick(object sender, RoutedEventArgs e)
        {
            Window win = new WinUAVManager() { Owner = this };
            win.ShowDialog();
        }

        /// <summary>
        /// Clicking while connected or cancelling disconnects, and the button stays disabled until
        /// SetOperState re-enables it. Otherwise, when the port box is visible, CommDesc is built
        /// as port:baud followed by fixed fields; for example, COM3 at 115200 gives
        /// "COM3:115200:NONE:8:1:NONE:DTR". When the port box is hidden, the stored CommDesc is
        /// used unchanged, and a false result from Connect re-enables the button.
        /// </summary>
        private void BtnConnect_Click(object sender, RoutedEventArgs e)
        {
            if (UAVAdmin.CurUav.IsConnected || UAVAdmin.CurUav.Property<UavOperState>("UavOperState").Value== UavOperState.Cancelling)
            {
                BtnCnnt.IsEnabled = false;
                LogHelper.WriteLog(LogHelper.LogType.Info, "断开");
                UAVUtil.DisConnect();
                return;
            }

            if (CbxPortNum.IsVisible)
            {
                // 判断:是否匹配
                if (CbxPortNum.SelectedIndex < 0
                    || CbxBaudRate.SelectedIndex < 0)
                {
                    Term.TipWarn("请选择有效通讯接口！");
                    return;
                }

                object portName = CbxPortNum.SelectedItem;
                // Baud entries must be ComboBoxItem objects whose Content is the rate; any other
                // selected item makes the click do nothing.
                if (!(CbxBaudRate.SelectedItem is ComboBoxItem baudItem))
                    return;
                object baudRate = baudItem.Content;

                UAVAdmin.CurUav.Property<string>("CommDesc").Value = $"{portName}:{baudRate}:NONE:8:1:NONE:DTR";
            }

            LogHelper.WriteLog(LogHelper.LogType.Info, "联机：" + UAVAdmin.CurUav.Property<string>("CommDesc").Value);

            if (!UAVUtil.Connect())
                BtnCnnt.IsEnabled = true;
        }

        /// <summary>
        /// Answering No keeps the window open. Otherwise teardown runs in this order: the toast
        /// handler is removed before the notifier is disposed, the UAVs are shut down, and the
        /// transfer monitor is closed. Plug-in windows are then closed from the end of the list
        /// backwards, because each Closed handler removes its window from _mExFormPlugIn. An
        /// exception is shown in an error box but does not cancel the close.
        /// </summary>
        private void MainWindow_OnClosing(object sender, CancelEventArgs e)
        {
            if (InfoBox.YesNo(TR.Str("TurboGCS.MainForm.ClosingTip"), TR.Str("Global.Close")+ TR.Str("Global.Confirm")) ==
                InfoBoxResult.No)
            {
                e.Cancel = true;
                return;
            }

            try
            {
                Term.TipMsgEvent -= OnTipMsgEvent;
                _mNotifier.Dispose();

                UAVAdmin.DeInit(true);
                // The shared transfer monitor is only ever hidden; closing it lets the app end.
                UAVUtil.TransMonitor.Close();

                for (int i = _mExFormPlugIn.Count - 1; i >= 0; i--)
                {
                    _mExFormPlugIn[i].Close();
                }
                _mExFormPlugIn.Clear();
            }
            catch (Exception exception)
            {
                InfoBox.Error(TR.Str("Global.Close") + TR.Str("Global.Error") + exception);
            }
        }

        #endregion
    }
}
