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

using HostShare.MsgHost;
using Component.TPLink;
using Component.State;
using Component.Share;
using Component.UObj;
using BelreVo.Init;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.CodeCompletion;
using Component.Mission;
using Component.Lang;
using Component.UAV;
using Component.Mission.IO;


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
            get => _mFileName;
            set
            {
                _mFileName = value;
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
            if (true != dlg.ShowDialog())
                return;
            var buf = File.ReadAllBytes(dlg.FileName);
            var json = Encoding.UTF8.GetString(buf);

            // The name is taken before parsing, so a file that fails to parse still becomes the
            // Save and Compile target.
            CurFileName = dlg.FileName;
            MsgMission msg = null;


            try
            {
                msg = JsonLoader.JsonToMsg<MsgMission>(json);
                msg.Crc32 = 0x11223344;
            }
            catch (Exception ex)
            {
                Print(string.Format("json to MsgMission failed! {0}", ex.ToString()));
                return;
            }


            /////////////////////    显示源文件

            var jsonFmt = JsonLoader.Indent(json);


            EdtSrc.Text = jsonFmt;
            EdtSrc.Foreground = new SolidColorBrush(Colors.White);
            EdtSrc.Background = new SolidColorBrush(Colors.Black);


            // Select is deferred, so each cast to UObjFlyPTN runs inside GenPtnDt's row loop.
            var dt_ptn = GenPtnDt(msg.Patterns.Select(p => (UObjFlyPTN) p));
            // Old columns are cleared so only the new table's columns remain after rebinding.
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
        /// Saves the editor text over the current file, then compares it byte by byte with the
        /// file's previous contents.
        /// </summary>
        private void BtnCmp_Click(object sender, RoutedEventArgs e)
        {
            var old = (byte[]) File.ReadAllBytes(CurFileName).Clone();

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
            // Stops at the first differing byte, so only the lowest differing offset is reported.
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
            // With no target file the click is ignored without a message.
            if (string.IsNullOrEmpty(_mFileName))
            {
                return;
            }

            var jsonPtn = EdtSrc.Text;
            // File.WriteAllText writes UTF-8 without a byte order mark.
            File.WriteAllText(_mFileName, jsonPtn);
        }


        private void BtnSaveAs_Click(object sender, RoutedEventArgs e)
        {
            Print("invalid operation");
        }


        // 上传/下载 指令集
        private void Transact(TransMode mode)
        {
            // Both stay null if creation below throws; the subscription step then fails into its
            // own catch.
            var tobj = default(FlyMission);
            var tact = default(TransactBase);

            var strOper = "";


            #region action - 1, 创建事务对象并调用传输

            try
            {
                var ep = UProtocol.NetCode.NULL_CHAINCODE;
                tobj = new UAVMisFile(-1, false, ep);

                // 上传
                if (mode == TransMode.Upload)
                {
                    // 创建事务对象

                    var tmpMsg = JsonLoader.JsonToMsg<MsgMission>(EdtSrc.Text);
                    var jsonTmp = JsonLoader.MsgToJson(tmpMsg);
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
                tact.Complete += e =>
                {
                    if (mode == TransMode.Download)
                    {
                        if (e.IsErr)
                        {
                            Print(string.Format("下载指令集失败! {0}", e.ErrMsg));
                            return;
                        }
                        else
                        {
                            Print("下载指令集成功! ");
                        }

                        var json = "";

                        // 显示指令列表
                        json = JsonLoader.Indent(tobj.JsonText);

                        EdtSrc.Text = json;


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


                    var str = (e.IsErr ? (strOper + ": failed") : (strOper + ": success"));
                    Print(str);
                };

                // The transaction is attached to tobj before the transfer starts.
                tobj.SetTransact(tact);

                tact.StartTrans(tobj);
            }
            catch (Exception ex)
            {
                var str = string.Format("create transact failed! {0}", ex.Message);
                Print(str);
            }

            #endregion

            #region action - 2, 事务订阅

            // 命令通道(下行-tx)
            try
            {
                // Dispatcher.Invoke runs each update on the UI thread and blocks the raising
                // thread until it finishes.
                tact.CmdStart += sender => Dispatcher.Invoke(() =>
                {
                    PrgBar.Value = 0;
                    PrgTxt.Text = "0%";
                });
                // The response code replaces the percentage text until the next progress event.
                tact.CmdResp += sender => Dispatcher.Invoke(() => { PrgTxt.Text = sender.RespBulkCode.ToString(); });
                tact.CmdProg += (sender, prog) =>
                {
                    Dispatcher.Invoke(() =>
                    {
                        PrgBar.Value = prog;
                        // prog is used directly as a 0-100 bar value; 42.5 shows as "42.5%".
                        PrgTxt.Text = string.Format("{0:f1}%", prog);
                    });
                };

                // The bar is filled to its Maximum (100) whatever the last reported progress was.
                tact.CmdEnd += e => { Dispatcher.Invoke(() => { PrgBar.Value = PrgBar.Maximum; }); };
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
            // The text is written as-is without parsing, so invalid JSON is saved too.
            var jsonPtn = EdtSrc.Text;
            File.WriteAllText(CurFileName, jsonPtn);

            Print("保存成功");
        }


        private void Print(string info)
        {
            // Each call replaces the previous message; only the latest is visible, scrolled to the
            // top.
            Msg.Text = info;
            Msg.ScrollToEnd();
            Msg.ScrollToHome();
        }


        // 航迹点数据绑定表
        private static DataTable GenPtnDt(IEnumerable<UObjFlyPTN> ptns)
        {
            DataTable dt = new DataTable("Pattern");
            dt.Columns.Add("序号", typeof(int));
            dt.Columns.Add("纬度(Lat)", typeof(string));
            dt.Columns.Add("经度(Lng)", typeof(string));
            dt.Columns.Add("海拔(Alt)", typeof(string));
            dt.Columns.Add("速度(S)", typeof(string));

            dt.Columns.Add("Pitch", typeof(string));
            dt.Columns.Add("Speed_ratio", typeof(string));
            dt.Columns.Add("Ladder_distance", typeof(string));
            dt.Columns.Add("Entry", typeof(string));

            dt.Columns.Add("Loitering_time", typeof(string));
            dt.Columns.Add("Loitering_radius", typeof(string));
            dt.Columns.Add("Heading", typeof(string));
            dt.Columns.Add("Immediately", typeof(string));

            dt.Columns.Add("Immediate_height", typeof(string));
            dt.Columns.Add("Immediate_distance", typeof(string));
            dt.Columns.Add("Hover", typeof(string));
            dt.Columns.Add("Rotate", typeof(string));
            dt.Columns.Add("Yaw", typeof(string));

            int num = 0;
            foreach (var p in ptns)
            {
                // pn follows the order the columns were added, so a new column must be added and
                // filled at the same position.
                var pn = 0;
                DataRow dr = dt.NewRow();
                // Row numbers are 0-based here: the first pattern gets 0, the second 1.
                dr[pn++] = ++num - 1;

                dr[pn++] = p.Lat.ToString();
                dr[pn++] = p.Lng.ToString();
                dr[pn++] = p.Alt.ToString();
                dr[pn++] = p.Speed.ToString();

                dr[pn++] = p.Pitch.ToString();
                dr[pn++] = p.Speed_ratio.ToString();
                dr[pn++] = p.Ladder_distance.ToString();
                // Booleans are written as lowercase "true"/"false".
                dr[pn++] = p.Entry ? "true" : "false";

                dr[pn++] = p.Loitering_time.ToString();
                dr[pn++] = p.Loitering_radius.ToString();
                dr[pn++] = p.Heading.ToString();
                dr[pn++] = p.Immediately ? "true" : "false";

                dr[pn++] = p.Immediate_height.ToString();
                dr[pn++] = p.Immediate_distance.ToString();
                dr[pn++] = p.Hover.ToString();
                dr[pn++] = p.Rotate.ToString();
                dr[pn++] = p.Yaw.ToString();


                dt.Rows.Add(dr);
            }

            return dt;
        }


        // 飞行指令
        private static DataTable GenCmdDt(IEnumerable<FlyCmdItem> items)
        {
            DataTable dt = new DataTable("Command");
            dt.Columns.Add("序号", typeof(int));
            dt.Columns.Add("Number", typeof(int));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Comment", typeof(string));
            dt.Columns.Add("Phase", typeof(string));
            dt.Columns.Add("Actions", typeof(string));

            // Command rows are numbered from 1, unlike the pattern table.
            int num = 1;
            foreach (var item in items)
            {
                DataRow dr = dt.NewRow();
                // Actions are joined with " , "; an item with no actions gets an empty string.
                var strs = item.Actions.Select(e => e.ToString()).ToList();
                var act = string.Join(" , ", strs);
                dr["序号"] = num++;
                dr["Number"] = item.Number;
                dr["Name"] = item.Name;
                dr["Comment"] = item.Comment;
                dr["Phase"] = item.Phase;
                dr["Actions"] = act;
                dt.Rows.Add(dr);
            }

            return dt;
        }


        /// <summary>
        /// Shows per-item validation progress as "index+1: percent"; Index 0 at 50 shows "1:
        /// 50.0%".
        /// </summary>
        private void OnCmpEvent(CmpEventArgs e)
        {
            var msg = e.MsgText;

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

            if (e.Level == CmpEventArgs.MsgType.json_validate_peroid)
            {
                // Period messages carry the percentage as text; a non-numeric or negative value
                // makes UInt16.Parse throw.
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

            Tools.Logger.InitLog4Net(ComConst.HOME + "log4net.config");


            // 读取组件
            Tools.Logger.Init();

            var path = ComConst.HOME + ComConst.COM_FILE;
            // Components load only when the file exists; a missing file is skipped silently.
            if (File.Exists(path))
            {
                Init.Load(path);
            }


            // A default file name gives Save and Compile a target before any file is opened.
            CurFileName = ComConst.HOME + "misfiles\\example.json";
            Title = "Mission Editor  -  STUDIO T1";


            // 组件接口
            PortEntry.SetPort(this);
        }
    }
}
