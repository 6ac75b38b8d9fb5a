/*
 * A WPF Metro window that shows the saved projects as cards and acts on the one the user picks:
 * open, create, copy, delete, import, export, and fetch its POS log from the aircraft.
 * RenderPrjItem builds the cards and wires each one's click and double-click. A single click
 * enables the action buttons, and a double-click opens the project and closes the window. Project
 * paths come from the static FmPrjBrowser.CurPrjName and the static PrjDetailCtrl.Crurent, not
 * from fields of this window. Outside listeners learn the outcome through the static
 * SelCloseEvent, UnSelCloseEvent and NullPrjItemEvent, and POS log paths go out through the
 * instance event OpenPosDwn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using Component.Comm;
using Component.Survey;
using MahApps.Metro.Controls;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using Component.Transact;
using Component.UAV;
using Component.UObj;
using HostShare.Comm;
using HostShare.Mission;
using HostShare.Service;
using HostShare.UAV;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxIcon = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using Color = System.Windows.Media.Color;
using MouseEventHandler = System.Windows.Input.MouseEventHandler;

namespace HostShare.Survey
{
    /// <summary>
    /// PrjBrowser.xaml 的交互逻辑
    /// </summary>
    public partial class PrjBrowser : MetroWindow
    {
        /// <summary>
        /// Read by the double-click handlers: it is passed to SetCurrentTask, and to SetPrjCurPath
        /// only when it is not null.
        /// </summary>
        public static string CurPrjName;
        /// <summary>
        /// 跳转Form
        /// </summary>
        public static string LoadForm;

        /// <summary>
        /// 任务页面详情
        /// </summary>
        private PrjDetailCtrl _prjDetailCtrl;
        /// <summary>
        /// 任务文件路径
        /// </summary>
        private string _mMissionPath;

        /// <summary>
        /// 打包下载计时器
        /// </summary>
        private DispatcherTimer _mPosDownTmr;

        #region 延时下载POS
        /// <summary>
        /// 打开时延时下载POS记录中定义的事件
        /// </summary>
        public event OpenPosDownEvent OpenPosDwn;
        /// <summary>
        /// 打开时延时下载POS记录中定义的事件委托
        /// </summary>
        public delegate void OpenPosDownEvent(string posPath);
        #endregion

        #region 接口事件

        /// <summary>
        /// SelCloseEvent is raised after a project has been opened, just before this window closes;
        /// UnSelCloseEvent is raised after a confirmed delete.
        /// </summary>
        public static event CloseHandle SelCloseEvent;
        public static event CloseHandle UnSelCloseEvent;

        // 自定义 EventHandle
        public delegate void CloseHandle();

        // 创建 任务 事件
        public static event PrjItemHandle NullPrjItemEvent;

        /// <summary>
        /// Delegate for NullPrjItemEvent, which is raised after a create, copy, delete or import;
        /// the import handler's own comment treats it as the signal to refresh the task list.
        /// </summary>
        public delegate void PrjItemHandle();

        #endregion

        /// <summary>
        /// InitializeComponent must run first so the named XAML controls exist before Init runs.
        /// </summary>
        public PrjBrowser()
        {
            InitializeComponent();
            Init();
        }
        /// <summary>
        /// 获取下载POS信息
        /// </summary>
        private void OnTransGetPosDataMsg(TransactBase sender)
        {
            var trans = sender as TransactGetLogData;

            // When an archive named by BtnDwnPos.Tag exists in the project's POS folder, it is
            // extracted there and then deleted. For Tag "flight1" this is
            // "<prj>\POS\flight1.log.zip" into "<prj>\POS".
            if (File.Exists(FmPrjBrowser.CurPrjName + @"\POS\" + BtnDwnPos.Tag + ".log.zip"))
            {
                ZipUtil.UnZipFolder(FmPrjBrowser.CurPrjName + @"\POS\" + BtnDwnPos.Tag + ".log.zip",
                    FmPrjBrowser.CurPrjName + @"\POS");
                File.Delete(FmPrjBrowser.CurPrjName + @"\POS\" + BtnDwnPos.Tag + ".log.zip");
            }

            // Equals(object, object) is true only when Tag is the empty string, not when it is
            // null. In that case the name of the first *.log file, up to its first dot, becomes
            // the tag: "flight1.log" gives "flight1". With no log files, the tag becomes null.
            if (Equals(BtnDwnPos.Tag, ""))
            {
                BtnDwnPos.Tag = new DirectoryInfo(FmPrjBrowser.CurPrjName + @"\POS")
                    .GetFiles("*.log").FirstOrDefault()?.Name.Split('.')[0];
            }

            // The visibility change is sent through the detail control's own Dispatcher so it runs
            // on that control's thread, whichever thread raised the callback.
            if (PrjDetailCtrl.Crurent != null)
            {
                PrjDetailCtrl.Crurent.Dispatcher?.Invoke(() =>
                {
                    PrjDetailCtrl.Crurent.LabDwnProgress.Visibility = Visibility.Hidden;
                    PrjDetailCtrl.Crurent.BtnDwnPos.Visibility = Visibility.Visible;
                });
            }
        }

        private void OnRadioBtnChanged(object sender, RoutedEventArgs e)
        {
            SearchBtnByTxt();
        }

        private void OnTextBoxSearchChange(object sender, RoutedEventArgs e)
        {
            SearchBtnByTxt();
        }

        private void RenderPrjItem(IEnumerable<PrjItem> items)
        {
            WrapPanelPrjList.Children.Clear();

            // The panel has to sit in a ScrollViewer, because its width is used below. Without a
            // parent, the list stays empty and the count label keeps its old text.
            if (WrapPanelPrjList.Parent == null)
            {
                return;
            }

            var viewer = (ScrollViewer)WrapPanelPrjList.Parent;

            var total = 0;

            try
            {
                foreach (var item in items)
                {
                    // Each project name is passed to External.AppendPrj before its card is built
                    // or filled.
                    External.AppendPrj(item.Name);
                    if (WrapPanelPrjList.Children.Count <= total)
                        WrapPanelPrjList.Children.Add(new PrjItemCtrl(item));
                    else
                    {
                        ((PrjItemCtrl)WrapPanelPrjList.Children[total]).ItemName = item.Name;
                        ((PrjItemCtrl)WrapPanelPrjList.Children[total]).CreateTime = item.CreateTime;
                        ((PrjItemCtrl)WrapPanelPrjList.Children[total]).SurveyPlatform = item.SurveyPlatform;
                        ((PrjItemCtrl)WrapPanelPrjList.Children[total]).Description = item.Description;
                        ((PrjItemCtrl)WrapPanelPrjList.Children[total]).PrjImage = item.ImagePath;
                        ((PrjItemCtrl)WrapPanelPrjList.Children[total]).ModifyTime = item.ModifyTime;
                    }

                    // The viewer's free width sets each card's right margin. It is the viewer
                    // width minus the widths of all cards placed so far, including this one,
                    // floored to an int and divided by 4 using integer division, minus 22.
                    // Example: 800 wide with two 200-wide cards gives 400, then 100, so the right
                    // margin is 78.
                    var width = viewer.ActualWidth;

                    // Before layout ActualWidth is 0. The card is then placed with its handlers
                    // but without a computed margin.
                    if (width == 0)
                    {
                        var card = (PrjItemCtrl)WrapPanelPrjList.Children[total];
                        card.PrjItemDoubleClickEvent += OnPrjItemDoubleClick;
                        card.PrjItemClickEvent += OnPrjItemClick;
                        total++;
                        continue;
                    }

                    var count = WrapPanelPrjList.Children.Count;

                    if (count == 0)
                        return;

                    var wp = (PrjItemCtrl)WrapPanelPrjList.Children[total];

                    for (var i = 0; i < count; i++)
                        width -= ((PrjItemCtrl)WrapPanelPrjList.Children[i]).Width;

                    var wpMargin = wp.Margin;

                    // These fixed sizes are applied only when the viewer has a measured width.
                    // Cards added before layout keep their default sizes.
                    wp.Height = 120;
                    var margin = (double)((int)Math.Floor(width) / 4);

                    wp.LabPrjName.Width = 140;
                    wp.BtnThumbnail.Width = 120;
                    wp.Margin = new Thickness(wpMargin.Left, wpMargin.Top, margin - 22, wpMargin.Bottom);

                    wp.PrjItemDoubleClickEvent += OnPrjItemDoubleClick;
                    wp.PrjItemClickEvent += OnPrjItemClick;

                    total++;
                }

                // The count shown is the number of cards processed. If an exception is thrown, it
                // is logged and the label is left as it was.
                LabTotalCnt.Text = @"共 " + total + @" 条数据";

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(LogHelper.LogType.Error, "PrjBrowser.cs RenderPrjItem(工程数据项) : " + ex.ToString());
            }

        }

        /// <summary>
        /// The project opened here is the one held by PrjDetailCtrl.Crurent, and the name argument
        /// is not read. External setup runs first. The wait dialog then sets the load handle and
        /// flag, and SelCloseEvent is raised before the window closes.
        /// </summary>
        private void OnPrjItemDoubleClick(object sender, string name)
        {
            External.SetPrjStatus();
            External.OpenPrj(PrjDetailCtrl.Crurent.Data.Name);
            Task.GetInstance().SetCurrentTask(PrjBrowser.CurPrjName);
            External.SetTaskPath(FmPrjBrowser.CurPrjName);
            if (PrjBrowser.CurPrjName != null)
            {
                External.SetPrjCurPath(PrjBrowser.CurPrjName);
            }

            this.waitInterface.Do(() =>
            {
                PrjHandleSource.GetInstance.PrjHandleMsg = PrjHandleUtils.LoadHandle;
                PrjHandleSource.GetInstance.isLoad = true;
                Thread.Sleep(100);
            });

            if(SelCloseEvent!=null)
                SelCloseEvent();
            this.Close();
        }

        /// <summary>
        /// Same sequence as the card double-click, except that SetPrjCurPath receives
        /// FmPrjBrowser.CurPrjName after the null check on PrjBrowser.CurPrjName.
        /// </summary>
        private void OnPrjDetailDoubleClick(object sender)
        {
            External.SetPrjStatus();
            External.OpenPrj(PrjDetailCtrl.Crurent.Data.Name);
            Task.GetInstance().SetCurrentTask(PrjBrowser.CurPrjName);
            External.SetTaskPath(FmPrjBrowser.CurPrjName);

            if (PrjBrowser.CurPrjName != null)
            {
                External.SetPrjCurPath(FmPrjBrowser.CurPrjName);
            }

            this.waitInterface.Do(() =>
            {
                PrjHandleSource.GetInstance.PrjHandleMsg = PrjHandleUtils.LoadHandle;
                PrjHandleSource.GetInstance.isLoad = true;
                Thread.Sleep(100);
            });

            if (SelCloseEvent != null)
                SelCloseEvent();
            this.Close();
        }

        /// <summary>
        /// If the project has no config, an error is shown and import, export, POS download and
        /// delete are disabled, while the Open button keeps its state. Otherwise, POS state decides
        /// which button is enabled: only a project whose POS is downloaded can be opened here, and
        /// only one without it can start a download.
        /// </summary>
        private void OnPrjItemClick(object sender, string name)
        {
            var prj = External.GetPrjConfig(name);

            if (prj == null)
            {
                MessageBox.Show(@"工程不存在!");

                BtnImport.IsEnabled = false;
                BtnExport.IsEnabled = false;

                BtnDwnPos.IsEnabled = false;
                BtnDelPrj.IsEnabled = false;

                return;
            }

            // The clicked project is the one the buttons below act on.
            _prjDetailCtrl = new PrjDetailCtrl(PrjAdmin.Find(name));
            BtnDelPrj.IsEnabled = true;
            BtnExport.IsEnabled = true;
            BtnImport.IsEnabled = true;

            if (prj.PosDowned)
            {
                BtnOpen.IsEnabled = true;
                BtnDwnPos.IsEnabled = false;
            }
            else
            {
                BtnOpen.IsEnabled = false;
                BtnDwnPos.IsEnabled = true;
            }
        }

        /// <summary>
        /// Clearing PrjDesc and the static Crurent means whatever NullPrjItemEvent starts begins
        /// with no project selected.
        /// </summary>
        private void BtnAddPrjClick(object sender, RoutedEventArgs e)
        {
            FmPrjBrowser.PrjDesc = null;
            PrjDetailCtrl.Crurent = null;
            LoadForm = FmMission.StrName;
            External.SetPrjStatus();
            this.waitInterface.Do(() =>
            {
                if (NullPrjItemEvent != null)
                    NullPrjItemEvent();
            });
            this.Close();
        }

        /// <summary>
        /// The name comes from PrjDetailCtrl.Crurent, and nothing happens unless the copy dialog
        /// returns true.
        /// </summary>
        private void BtnCopyPrjClick(object sender, RoutedEventArgs e)
        {
            var name = PrjDetailCtrl.Crurent.Data.Name;
            var title = "复制 - " + name;

            if (name == null)
            {
                MessageBox.Show(@"目前没有选中的工程!");
                return;
            }

            var inputBox = new FmPrjCopy(title);

            if (inputBox.ShowDialog() != true)
                return;

            External.SetPrjStatus();
            // A user whose role has powers but lacks "teamcoordination" can copy only to a name
            // not already listed by GetPrjNames(). If the powers are null, or include that power,
            // the copy runs without the name check.
            var powers = Filter.GetInstance().GetPowers(Filter.GetInstance().GetUserRole(Filter.GetInstance().CurrentUserName));
            if (powers != null && !powers.Contains("teamcoordination"))
            {
                if (!GetPrjNames().Contains(inputBox.Result))
                {
                    // Copy sequence: the source is opened, its POS info is migrated, and its
                    // folder tree is copied to the path for the new name, before RenamePrj is
                    // called with the new name. For example, copying "A" as "B" copies
                    // GetPrjPath("A") to GetPrjPath("B").
                    this.waitInterface.Do(() =>
                    {
                        var prj = name;
                        External.OpenPrj(prj);

                        External.MigratePosinfo(External.GetPrjPath(prj));

                        var srcPath = External.GetPrjPath(prj);
                        var dstPath = External.GetPrjPath(inputBox.Result);

                        External.CopyTree(srcPath, dstPath);

                        External.RenamePrj(inputBox.Result);
                        if (PrjBrowser.NullPrjItemEvent != null)
                            PrjBrowser.NullPrjItemEvent();
                    });
                    this.Close();
                }
                else
                {
                    MessageBox.Show("工程已存在,请修改工程名字!");
                }
            }
            else
            {
                this.waitInterface.Do(() =>
                {
                    var prj = name;
                    External.OpenPrj(prj);

                    External.MigratePosinfo(External.GetPrjPath(prj));

                    var srcPath = External.GetPrjPath(prj);
                    var dstPath = External.GetPrjPath(inputBox.Result);

                    External.CopyTree(srcPath, dstPath);

                    External.RenamePrj(inputBox.Result);
                    if (PrjBrowser.NullPrjItemEvent != null)
                        PrjBrowser.NullPrjItemEvent();
                });
                this.Close();
            }
        }

        private void BtnDelPrjClick(object sender, RoutedEventArgs e)
        {
            // Only the Yes answer acts. It deletes the config, all related configs and the project
            // itself, then raises UnSelCloseEvent and NullPrjItemEvent. The window stays open
            // afterwards.
            var name = PrjDetailCtrl.Crurent.Data.Name;

            var dlgResult = MessageBox.Show(@" 确认删除 " + name + @" 吗？",
                @"删除工程", MessageBoxButton.YesNo, MessageBoxIcon.Information);

            switch (dlgResult)
            {
                case MessageBoxResult.Yes:
                    External.DelConfig(name);
                    External.DelConfigAll(name);
                    External.DelPrj(name);

                    External.SetPrjStatus();

                    if (UnSelCloseEvent != null)
                        UnSelCloseEvent();

                    this.waitInterface.Do(() =>
                    {
                        if (NullPrjItemEvent != null)
                            NullPrjItemEvent();
                    });

                    break;
                default:
                    break;
            }
        }

        private void BtnImportPrjClick(object sender, RoutedEventArgs e)
        {
            // 操作本地文件对话框交互类
            var openFileDlg = new Microsoft.Win32.OpenFileDialog();

            openFileDlg.Filter = @"fenlaZa 压缩包(*.zip)|*.zip|fenlaZa  工程包(*.cprj)|*.cprj||";
            // If FileData supplies an import path, it is preset as the dialog's file name.
            SetProjectsFolder(openFileDlg);

            //打开时设置默认打开路径
            FileData I_Newfile = new FileData();

            //导入文件时由GIS中心mission中的i_Imports变量控制
            if (I_Newfile.i_Imports != null)
                openFileDlg.FileName = I_Newfile.i_Imports;


            // ShowDialog returns bool?, which is cast here. Cancelling returns before the window
            // is closed or any event is raised.
            if ((bool)openFileDlg.ShowDialog())
            {
                DoImport(openFileDlg.FileName);

                //校验字符串
                string CheckChar = "*><\"?/|";

                // The name checked is the one held by PrjDetailCtrl.Crurent after DoImport has
                // run. Each forbidden character found gives its own prompt. Each prompt replaces
                // that character with '-' in the unchanged name, so "a*b?" first offers "a-b?" and
                // then "a*b-".
                char[] newname = PrjDetailCtrl.Crurent.Data.Name.ToCharArray();

                string FileName = PrjDetailCtrl.Crurent.Data.Name;

                for (int i = 0; i < PrjDetailCtrl.Crurent.Data.Name.Length; i++)
                {
                    if (CheckChar.Contains(newname[i]))
                    {
                        if (MessageBox.Show("导入的工程名称包含非法字符，将被重命名为:" + FileName.Replace(newname[i], '-') + "?",
                                                        "系统提示信息",
                                                        MessageBoxButton.YesNo,
                                                        MessageBoxIcon.Information) == MessageBoxResult.Yes)

                            //修复工程名称为需要做非法命名校验
                            External.SetPrjName(PrjDetailCtrl.Crurent.Data.Name,
                                        FileName.Replace(newname[i], '-'));

                        External.SetPrjStatus();

                    }
                }
            }

            else
                return;

            // After a confirmed import the window closes before NullPrjItemEvent is raised.
            External.SetPrjStatus();
            this.Close();
            //刷新任务列表
            if (NullPrjItemEvent != null)
                NullPrjItemEvent();
        }

        private void BtnExportPrjClick(object sender, RoutedEventArgs e)
        {
            var item = PrjDetailCtrl.Crurent.Data;

            External.SetPrjStatus();

            // 操作本地文件对话框交互类
            var saveFileDlg = new Microsoft.Win32.SaveFileDialog();

            // 显示对话框

            saveFileDlg.Filter = @"fenlaZa 压缩包(*.zip)|*.zip|fenlaZa  工程包(*.cprj)|*.cprj||";
            // The suggested file name is the project name plus ".zip".
            saveFileDlg.FileName = $"{item.Name}.zip";
            SetProjectsFolder(saveFileDlg);
            if (!(bool)saveFileDlg.ShowDialog())
                return;

            var path = saveFileDlg.FileName;

            // The export runs inside the wait dialog, which passes the project item and target
            // path to DoExport.
            this.waitInterface.Do(DoExport, PrjDetailCtrl.Crurent.Data, path);
            MessageBox.Show("工程文件导出成功!");
        }

        private void BtnPrjReturn(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Static with object parameters so it fits waitInterface.Do, which hands over both
        /// arguments; they are cast back to PrjItem and string.
        /// </summary>
        private static void DoExport(object item, object fn)
        {
            var path = fn as string;
            External.ExportPrj(path, item as PrjItem);
        }

        private void DoImport(string dlgFileName)
        {

            // && binds tighter than ||, so a file passes when it exists and ends in ".zip", or
            // when its extension is ".cprj", whether or not it exists. Both comparisons are
            // case-sensitive, so ".ZIP" is rejected.
            if (System.IO.File.Exists(dlgFileName) && System.IO.Path.GetExtension(dlgFileName).Equals(".zip")
                || System.IO.Path.GetExtension(dlgFileName).Equals(".cprj"))
            {
                //导入工程包压缩文件
                if (this.waitInterface.Do(() => External.ImportPrj(dlgFileName)))
                {
                    // After a successful import, the camera location editor's close event is
                    // raised if it has a handler, and the map source is reloaded.
                    if (CameraLocationEditor.GetInstance().OnCloseEvent != null)
                        CameraLocationEditor.GetInstance().OnCloseEvent();
                    MapSource.GetInstance().Load();
                }

                else
                {
                    MessageBox.Show("导入工程位置中存在同名文件，您无权限进行映射覆盖。");
                }
            }

            else
                MessageBox.Show(@"导入工程文件选择类型错误，请选择fenlaZa 工程包(*.cprj)");

        }

        private void BtnDwnPos_OnClick(object sender, RoutedEventArgs e)
        {
            // The button and the detail control switch to the progress label before the request is
            // sent.
            BtnDwnPos.Visibility = Visibility.Hidden;

            this.Dispatcher.Invoke(() =>
            {
                PrjDetailCtrl.Crurent.LabDwnProgress.Visibility = Visibility.Visible;
                PrjDetailCtrl.Crurent.BtnDwnPos.Visibility = Visibility.Hidden;
            });

            // The local address of the configured WiFi interface must parse as an IP address;
            // otherwise nothing is requested.
            var ip = NetworkUtil.GetLocalNetworkConfig(NetworkUtil.Instance.WifiName).Ip;

            if (!IPAddress.TryParse(ip, out var addrSrv)) return;

            UAVUtil.ReadPosMeta(OnTransGetPosMetaMsg);

        }

        private void OnTransGetPosMetaMsg(TransactBase sender)
        {
            // Without a dispatcher, or without an OpenPosDwn subscriber, the reply is ignored.
            if (this.Dispatcher == null) return;
            if (OpenPosDwn == null) return;

            var trans = sender as TransactGetLogMeta;

            if (trans == null || !trans.TransactSucc)
            {
                this.Dispatcher.Invoke(() => MessageBox.Show("POS未连接!"));

                BtnOpen.IsEnabled = false;

                return;
            }

            // On a successful reply, only the first metadata entry is used, and the log path is
            // built as "<prj>\POS\<name>.log".
            BtnDwnPos.IsEnabled = true;

            var meta = trans.Meta?.FirstOrDefault();
            if (meta == null)
                return;

            var posPath = FmPrjBrowser.CurPrjName + "\\POS\\" + meta.Name + ".log";

            // Everything below needs that .log file to already exist. A matching ".zip" sets the
            // button tag, because the unbraced if covers only the next statement. A ".log.zip" is
            // extracted and deleted. Otherwise the log path is handed to OpenPosDwn.
            if (File.Exists(posPath))
            {
                if (File.Exists(FmPrjBrowser.CurPrjName + "\\POS\\" + meta.Name + ".zip"))

                    BtnDwnPos.Tag = meta.Name;
                if (File.Exists(FmPrjBrowser.CurPrjName + "\\POS\\" + meta.Name + ".log.zip"))
                {
                    var zipPath = FmPrjBrowser.CurPrjName + "\\POS\\" + meta.Name + ".log.zip";
                    ZipUtil.UnZipFolder(FmPrjBrowser.CurPrjName + "\\POS\\" + meta.Name + ".log.zip", FmPrjBrowser.CurPrjName + "\\POS");
                    File.Delete(zipPath);
                }
                else
                {
                    OpenPosDwn(posPath);
                }

            }
        }


        private void BtnOpen_OnClick(object sender, RoutedEventArgs e)
        {
            External.OpenPrj(PrjDetailCtrl.Crurent.Data.Name);

            var posPath = FmPrjBrowser.CurPrjName + @"\POS\";

            // The POS folder path, not a single file, is sent to OpenPosDwn inside the wait
            // dialog.
            this.waitInterface.Do(() =>
            {
                if (OpenPosDwn != null)
                {
                    OpenPosDwn(posPath);
                }
            });

            // Each settings file under POS\Other is optional and loaded only if present. For the
            // network config, ConFigPath must be assigned before LoadNetWorkConFigPath reads it.
            if (File.Exists(FmPrjBrowser.CurPrjName + @"\POS\Other\CameraInstall.ini"))
            {
                External.LoadCameraInnerPara(FmPrjBrowser.CurPrjName + @"\POS\Other\CameraInstall.ini");
            }
            if (File.Exists(FmPrjBrowser.CurPrjName + @"\POS\Other\SurveySetting.ini"))
            {
                External.LoadSurveyMissionConfig(FmPrjBrowser.CurPrjName + @"\POS\Other\SurveySetting.ini");
            }
            if (File.Exists(FmPrjBrowser.CurPrjName + @"\POS\Other\NetConfig.ini"))
            {
                UavItemEx.ConFigPath = FmPrjBrowser.CurPrjName + @"\POS\Other\NetConfig.ini";
                UavItemEx.LoadNetWorkConFigPath();
            }

            // Current path, status, task and task path are set before SelCloseEvent, so listeners
            // see the opened project.
            External.SetPrjCurPath(PrjDetailCtrl.Crurent.Data.Name);

            External.SetPrjStatus();

            Task.GetInstance().SetCurrentTask(PrjDetailCtrl.Crurent.Data.Name);

            External.SetTaskPath(FmPrjBrowser.CurPrjName);


            if (SelCloseEvent != null)
                SelCloseEvent();

            this.Close();
        }

        /// <summary>
        /// The POS download timer is stopped and released, and the shared background image is made
        /// visible again.
        /// </summary>
        private void OnClosed(object sender, EventArgs e)
        {
            if (_mPosDownTmr != null)
            {
                _mPosDownTmr.Stop();
                _mPosDownTmr = null;
            }

            MetroBackgroundCtrl.BackGroundImageVisible = true;
        }
    }
}
