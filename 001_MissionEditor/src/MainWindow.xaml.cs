/*
 * Main window of a mission editor that loads mission JSON files, shows them as text and in pattern
 * and command grids, and compiles, saves, uploads or downloads them. Open parses the file into a
 * MsgMission and only then makes it the current file, which Save, Compile and the status label
 * use. Compile checks the editor text with a fresh UAVMisFile, saves it, and compares the result
 * byte for byte with the earlier file. Upload and download go through Transact, which builds a
 * transaction and subscribes progress and completion handlers before the transfer starts. Compiler
 * and transfer events come off the UI thread and are marshalled back with Dispatcher.Invoke.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Data;
using System.Text;
using Microsoft.Win32;

using MahApps.Metro.Controls;

using Component.Share;
using Component.UObj;
using BelreVo.Init;
using Component.Mission;
using Component.UAV;
using Component.Mission.IO;
using static MissionEditor.MissionTables;


namespace MissionEditor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        private string _mFileName;
        private bool _mIsMsg = false;


        public MainWindow()
        {
            InitializeComponent();
        }


        // 编辑器运行状态
        private string CurFileName
        {
            // Save and Compile read the name from here, so an empty or missing path makes them do
            // nothing or report a missing file.
            get => _mFileName;
            set
            {
                _mFileName = value;
                // Every assignment, including the default set when the window loads, is shown at
                // once in the status label.
                LabInfo.Text = "STATUS: " + value;
            }
        }


        private void OnTextEntered(object sender, TextCompositionEventArgs e)
        {
        }


        private void OnTextEntering(object sender, TextCompositionEventArgs e)
        {

        }


        private void BtnOpen_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog {Filter = @"Mission|*.json"};
            // ShowDialog returns a nullable bool, so both cancel (false) and no result (null)
            // leave the editor untouched.
            if (true != dlg.ShowDialog())
                return;
            // The file is read as raw bytes and decoded as UTF-8, so the text shown is the decoded
            // form, not the bytes on disk.
            var buf = File.ReadAllBytes(dlg.FileName);
            var json = Encoding.UTF8.GetString(buf);

            MsgMission msg = null;


            try
            {
                // A parse failure returns before anything is shown, so the text box and grids keep
                // the previous mission.
                msg = JsonLoader.JsonToMsg<MsgMission>(json);
            }
            catch (Exception ex)
            {
                Print(string.Format("json to MsgMission failed! {0}", ex.ToString()));
                return;
            }

            // The name is taken only after parsing succeeds, so a file that fails to parse does not
            // become the Save and Compile target.
            CurFileName = dlg.FileName;


            /////////////////////    显示源文件

            var jsonFmt = JsonLoader.Indent(json);


            EdtSrc.Text = jsonFmt;
            EdtSrc.Foreground = new SolidColorBrush(Colors.White);
            EdtSrc.Background = new SolidColorBrush(Colors.Black);


            // Patterns are cast one by one to UObjFlyPTN for the table builder, and a pattern of
            // another type throws here.
            var dt_ptn = GenPtnDt(msg.Patterns.Select(p => (UObjFlyPTN) p));
            // Clearing the columns first drops those of the previously shown table, so the grid
            // takes its columns from the new view.
            GridPtn.Columns.Clear();
            GridPtn.ItemsSource = dt_ptn.DefaultView;
            GridPtn.GridLinesVisibility = DataGridGridLinesVisibility.All;

            var dt_cmd = GenCmdDt(msg.Cmds);
            GridCmd.Columns.Clear();
            GridCmd.ItemsSource = dt_cmd.DefaultView;
            GridCmd.GridLinesVisibility = DataGridGridLinesVisibility.All;


            Print("success");
        }


        /// <summary>
        /// Compiles the editor text, saves it over the current file, then compares it byte by
        /// byte with the file's previous contents, which are put back when they differ.
        /// </summary>
        private void BtnCmp_Click(object sender, RoutedEventArgs e)
        {
            if (!File.Exists(CurFileName))
            {
                Print("文件不存在: " + CurFileName);
                return;
            }

            Print("编译: " + CurFileName);
            try
            {
                // A compile failure throws out of LoadFromJson; per-command messages reach
                // OnCmpEvent while it runs.
                var mis = new UAVMisFile(-1, false, UProtocol.NetCode.NULL_CHAINCODE);
                mis.CmpEvent += OnCmpEvent;
                mis.LoadFromJson(EdtSrc.Text);
            }
            catch (Exception ex)
            {
                // Appended rather than printed, so the compile line and any compiler messages
                // above it stay visible.
                Msg.AppendText("\n编译失败! " + ex.Message);
                return;
            }

            var old = (byte[]) File.ReadAllBytes(CurFileName).Clone();

            // Writes the editor text over the current file, so the comparison below checks whether
            // that text gives the same bytes as before.
            MissionSave();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            var newf = (byte[]) File.ReadAllBytes(CurFileName).Clone();

            // check

            if (newf.Length != old.Length)
            {
                File.WriteAllBytes(CurFileName, old);
                Print("编译结果不同! src: " + old.Length + " new: " + newf.Length);
                return;
            }

            var isDif = false;
            // Only the first differing offset is reported, after which the old contents are
            // written back and the loop stops.
            for (int i = 0; i < newf.Length; i++)
            {
                if (old[i] == newf[i])
                    continue;
                Print(string.Format("编译结果不同!(off {0}) sourc: {1:X02}  new: {2:X02}    {3} - {4}to{5}",
                    i,
                    old[i],
                    newf[i],
                    CurFileName,
                    default,
                    default));
                File.WriteAllBytes(CurFileName, old);
                isDif = true;
                break;
            }


            if (!isDif)
            {
                Print("编译结果相同");
            }
        }


        // 上传编辑器中的指令集
        private void BtnUpload_Click(object sender, RoutedEventArgs e)
        {
            Transact(TransMode.Upload);
        }


        private void BtnDwload_Click(object sender, RoutedEventArgs e)
        {
            Transact(TransMode.Download);
        }


        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(_mFileName))
            {
                return;
            }

            var jsonPtn = EdtSrc.Text;
            // Unlike MissionSave, this writes without printing anything.
            File.WriteAllText(_mFileName, jsonPtn);
        }


        private void BtnSaveAs_Click(object sender, RoutedEventArgs e)
        {
            Print("invalid operation");
        }


        // 上传/下载 指令集
        private void Transact(TransMode mode)
        {
            // Both stay null if creation below throws; its catch then returns before the
            // subscription step.
            var tobj = default(FlyMission);
            var tact = default(TransactBase);

            var strOper = "";


            #region action - 1, 创建事务对象并调用传输

            try
            {
                // The mission object is created in both modes: upload fills it from the editor,
                // and download's completion handler reads it back after the transfer.
                tobj = new UAVMisFile(-1, false, UProtocol.NetCode.NULL_CHAINCODE);

                // 上传
                if (mode == TransMode.Upload)
                {
                    // 创建事务对象

                    var tmpMsg = JsonLoader.JsonToMsg<MsgMission>(EdtSrc.Text);
                    // Round-tripping through MsgMission means invalid JSON throws into the catch
                    // below, and the compiler receives the serializer's form of the text, not the
                    // editor's exact text.
                    var jsonTmp = JsonLoader.MsgToJson(tmpMsg);
                    tobj.CmpEvent += OnCmpEvent;
                    tobj.LoadFromJson(jsonTmp);

                    tact = new TransactUpload(tobj);
                    strOper = "upload";
                    Print("正在上传指令集... ...");
                }
                else if (mode == TransMode.Download)
                {
                    tact = new TransactDownload();
                    strOper = "download";
                    Print("正在下载指令集... ...");
                }
                else
                {
                    Print("未知操作");
                    return;
                }

                // Download shows its own messages and returns early, so the generic
                // success/failure line is printed only for upload.
                // DoneMsg comes on the link's thread, so the handler runs on the UI thread.
                tact.DoneMsg += e => Dispatcher.Invoke(() =>
                {
                    // This handler runs before the one added further down that fills the progress
                    // bar, since multicast delegates run in the order they were added.
                    if (mode == TransMode.Download)
                    {
                        if (!e.TransactSucc)
                        {
                            Print(string.Format("下载指令集失败! {0}", e.RspError));
                            return;
                        }
                        else
                        {
                            Print("下载指令集成功! ");
                        }

                        // 显示指令列表
                        EdtSrc.Text = JsonLoader.Indent(tobj.JsonText);


                        var msg = tobj.JsonMsg;

                        var dt_ptn = GenPtnDt(msg.Patterns.Select(p => (UObjFlyPTN) p));
                        GridPtn.Columns.Clear();
                        GridPtn.ItemsSource = dt_ptn.DefaultView;
                        GridPtn.GridLinesVisibility = DataGridGridLinesVisibility.All;

                        var dt_cmd = GenCmdDt(msg.Cmds);
                        GridCmd.Columns.Clear();
                        GridCmd.ItemsSource = dt_cmd.DefaultView;
                        GridCmd.GridLinesVisibility = DataGridGridLinesVisibility.All;

                        return;
                    }


                    // For example, a failed upload prints "upload: failed".
                    var str = (!e.TransactSucc ? (strOper + ": failed") : (strOper + ": success"));
                    Print(str);
                });
            }
            catch (Exception ex)
            {
                var str = string.Format("create transact failed! {0}", ex.Message);
                Print(str);
                return;
            }

            #endregion

            #region action - 2, 事务订阅

            // 命令通道(下行-tx)
            try
            {
                // Called from a button handler on the UI thread, so the reset runs synchronously
                // before any transfer event can arrive.
                Dispatcher.Invoke(() =>
                {
                    PrgBar.Value = 0;
                    PrgTxt.Text = "0%";
                });
                // The step text replaces the percentage text until the next progress event.
                tact.StepMsg += sender => Dispatcher.Invoke(() => { PrgTxt.Text = sender.StepInfo; });
                tact.EvTransactMsg += sender =>
                {
                    // The percentage is read on the event's thread, and the bar and text show it
                    // with one decimal, e.g. 42.5 as "42.5%".
                    double prog = sender.Percent;
                    Dispatcher.Invoke(() =>
                    {
                        PrgBar.Value = prog;
                        PrgTxt.Text = string.Format("{0:f1}%", prog);
                    });
                };

                // Completion always fills the bar, whether or not the transaction succeeded.
                tact.DoneMsg += e => { Dispatcher.Invoke(() => { PrgBar.Value = PrgBar.Maximum; }); };

                // The transaction is attached to tobj, and every handler to it, before the
                // transfer starts.
                tobj.SetTransact(tact);

                // A failure while subscribing or starting is only reported; the reset progress bar
                // stays at zero.
                tact.AttachUav.BeginTransact(tact);
            }
            catch (Exception ex)
            {
                var str = string.Format("create tx-channel failed! {0}", ex.Message);
                Print(str);
            }

            #endregion
        }


        // 保存: 将编辑器中的JSON存到文件系统中
        private void MissionSave(string name = null)
        {
            var jsonPtn = EdtSrc.Text;
            // Always writes to the current file; the optional name argument is not used.
            File.WriteAllText(CurFileName, jsonPtn);

            Print("保存成功");
        }


        private void Print(string info)
        {
            // Replaces the whole message box text, and scrolling to the end and then home leaves
            // the view at the top.
            Msg.Text = info;
            Msg.ScrollToEnd();
            Msg.ScrollToHome();
        }


        private void OnCmpEvent(CmpEventArgs e)
        {
            var msg = e.MsgText;

            // The compiler's own messages are listed under the current one, by command.
            if (e.Level <= CmpEventArgs.MsgType.Error)
                Dispatcher.Invoke(() => Msg.AppendText(string.Format("\n{0}: {1}", e.Index + 1, msg)));

            if (e.Level == CmpEventArgs.MsgType.json_validate_start)
            {
                Dispatcher.Invoke(() =>
                {
                    PrgBar.Value = 0;
                    PrgTxt.Text = string.Format("{0}: {1:f1}%", e.Index + 1, 0);
                });
            }

            if (e.Level == CmpEventArgs.MsgType.json_validate_end)
            {
                Dispatcher.Invoke(() =>
                {
                    PrgBar.Value = 100;
                    PrgTxt.Text = string.Format("{0}: {1:f1}%", e.Index + 1, 100);
                });
            }

            // The message text carries the percentage, parsed as UInt16; text that is not a whole
            // number in that range throws. For example, index 0 with "40" shows "1: 40.0%".
            if (e.Level == CmpEventArgs.MsgType.json_validate_peroid)
            {
                var value = UInt16.Parse(msg);
                Dispatcher.Invoke(() =>
                {
                    PrgBar.Value = value;
                    PrgTxt.Text = string.Format("{0}: {1:f1}%", e.Index + 1, value);
                });
            }
        }


        private void OnWinClosed(object sender, EventArgs e)
        {
            // log
            LogUtil.Log.DebugFormat("MissionEditor quit!");
        }


        private void OnWinLoaded(object sender, RoutedEventArgs e)
        {
            LogUtil.Log.DebugFormat("open MissionEditor!");

            // Logging configuration and the component file are both read from under ComConst.HOME,
            // and the component file is loaded only if it exists.
            Tools.Logger.InitLog4Net(ComConst.HOME + "log4net.config");


            // 读取组件
            Tools.Logger.Init();

            var path = ComConst.HOME + ComConst.COM_FILE;
            if (File.Exists(path))
            {
                Init.Load(path);
            }


            // A default current file is set so Compile and Save have a target before any file is
            // opened; Compile still reports it if the file is absent.
            CurFileName = ComConst.HOME + "misfiles\\example.json";
            Title = "Mission Editor  -  STUDIO T1";


            // 组件接口
            PortEntry.SetPort(this);
        }
    }
}
