using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Component.Comm;
using Component.GIS;
using Component.Share;
using Component.UAV;
using GMap.NET.WindowsPresentation;

namespace HostShare.Cloud
{
    /// <summary>
    /// WinNoFlyZone.xaml 的交互逻辑
    /// </summary>
    public partial class WinNoFlyZone
    {
        #region DLL调取函数
        [DllImport("Authorize.dll", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern void TYZH_Decrypt(ref byte ciphertext);

        [DllImport("Authorize.dll", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern void TYZH_Encrypt(ref byte plaintext, uint magNum);
        #endregion

        private string _mLiftFile;
        private string _mCusZonePath;
        private string _mLiftCode;
        private NoFlyZone _mNoFlyZone;

        public bool IsUpdate { get; set; }

        public WinNoFlyZone(GMapMarker marker)
        {
            var noFlypath = Common.GetXmlAttrValue("adds.xml", PlaneConfig.Device, "NoFlyZone");
            var nofly = noFlypath + OtherFunctions.GetNoflyPath(marker.Tag.ToString());
            _mCusZonePath = Common.GetXmlAttrValue("adds.xml", PlaneConfig.Device, "Risk_CusZone");
            _mLiftFile = Common.GetXmlAttrValue("adds.xml", PlaneConfig.Device, "Software") + "Lift.sys";
            _mLiftCode = Common.GetReg("SOFTWARE\\", "DroneLifting");
            #region 初始化信息
            _mNoFlyZone = Newtonsoft.Json.JsonConvert.DeserializeObject<NoFlyZone>(File.ReadAllText(nofly));
            InitializeComponent();
            TextName.Text = _mNoFlyZone.Name;
            TextDistrict.Text = _mNoFlyZone.DistrictName;
            if (_mNoFlyZone.Type.Equals("2"))
            {
                var coordinate = _mNoFlyZone.LatLngs.FirstOrDefault();
                Title = Resources["TblPointInfo"].ToString();
                BtnConfirm.Visibility = Visibility.Collapsed;
                TextCoordinate.Text = $"{Resources["TblPoint"]}:{Math.Round(coordinate.Y, 6)}, {Math.Round(coordinate.X, 6)}";
                if (Global.CommData.IsLinked)
                    if (Global.CommData.State.CurrentMode == PlaneMode.Stabilize || Global.CommData.State.CurrentMode == PlaneMode.AltHold)
                    {
                        Task.Run(async () =>
                        {
                            Global.CommData.TcpBuilder.CoderParser.SendOtherCommand(new PrimitiveVector2(coordinate.Y, coordinate.X), DroneCode.PrivacyAreaUploadStart, 1, Global.CommData.Systemid, false);
                            await Task.Delay(2000);
                            Global.CommData.TcpBuilder.CoderParser.SendOtherCommand(new PrimitiveVector2(_mNoFlyZone.Radius, 0), DroneCode.PrivacyAreaUploadEnd, 1, Global.CommData.Systemid, false);

                        });
                    }
                    else
                    {
                        Task.Run(async () =>
                        {
                            Global.CommData.TcpBuilder.CoderParser.SendOtherCommand(new PrimitiveVector2(coordinate.Y, coordinate.X), DroneCode.PrivacyAreaUploadStart, 0, Global.CommData.Systemid,false);
                            await Task.Delay(1000);
                            Global.CommData.TcpBuilder.CoderParser.SendOtherCommand(new PrimitiveVector2(_mNoFlyZone.Radius, 0), DroneCode.PrivacyAreaUploadEnd, 0, Global.CommData.Systemid,false);

                        });
                    }
            }
            else
            {
                TextCoordinate.Text = $"{Resources["TblPoint"]}";
                _mNoFlyZone.LatLngs.Where(v => v != null).ToList().ForEach(c =>
                    TextCoordinate.Text += $":{Math.Round(c.Y, 6)}, {Math.Round(c.X, 6)}"
                    );
            }

            DueTime.SelectedDate = _mNoFlyZone.DueTime;
            var dueTimeStr = DueTime.SelectedDate.ToString();
            if (!string.IsNullOrEmpty(dueTimeStr))
            {
                var dueDate = DueTime.SelectedDate.Value;
                var day = dueDate.Hour >= 12 ? $"{dueDate:yyyyMMdd}1" : $"{dueDate:yyyyMMdd}0";
                if (Convert.ToInt32(day) < Convert.ToInt32(DateTime.Now.ToString("yyyyMMdd0")))
                {
                    _mNoFlyZone.LiftState = false;
                    BtnApply.IsEnabled = false;
                    BtnObtain.IsEnabled = false;
                    DueTime.IsEnabled = false;
                    BtnDelete.IsEnabled = false;
                    TbName.Visibility = Visibility.Collapsed;
                    TbDistrict.Visibility = Visibility.Collapsed;
                    TbCoordinate.Visibility = Visibility.Collapsed;
                    TbDueTime.Visibility = Visibility.Collapsed;
                    TextName.Visibility = Visibility.Collapsed;
                    TextDistrict.Visibility = Visibility.Collapsed;
                    TextCoordinate.Visibility = Visibility.Collapsed;
                    DueTime.Visibility = Visibility.Collapsed;

                }
                else
                {
                    BtnApply.IsEnabled = true;
                    BtnObtain.IsEnabled = true;
                }
            }

            try
            {
                #region 云端解除逻辑

                var webRep = Common.HttpPost(HttpMsg.GetProLiftRecord,
                    new Dictionary<string, string>
                    {
                                {"proj_no", _mNoFlyZone.ProjectSn},
                                {"areaid", _mNoFlyZone.Id}
                    }, 2);
                if (!string.IsNullOrEmpty(webRep?.Result))
                {
                    if (webRep.ErrCode == 0)
                    {
                        var res = Newtonsoft.Json.JsonConvert.DeserializeObject<ProLiftRate>(webRep.Result);
                        if (res.Count > 0)
                        {
                            if (res.CurState == 1)
                            {
                                _mNoFlyZone.LiftState = true;
                                BtnApply.IsEnabled = false;
                                BtnObtain.IsEnabled = false;
                                DueTime.IsEnabled = false;
                                BtnDelete.IsEnabled = false;
                                TbName.Visibility = Visibility.Collapsed;
                                TbDistrict.Visibility = Visibility.Collapsed;
                                TbCoordinate.Visibility = Visibility.Collapsed;
                                TbDueTime.Visibility = Visibility.Collapsed;
                                TextName.Visibility = Visibility.Collapsed;
                                TextDistrict.Visibility = Visibility.Collapsed;
                                TextCoordinate.Visibility = Visibility.Collapsed;
                                DueTime.Visibility = Visibility.Collapsed;
                                BtnConfirm.IsEnabled = false;
                            }
                            else
                            {
                                if (res.Items[res.Count - 1].State == 3)
                                {
                                    BtnConfirm.IsEnabled = true;
                                }
                                else
                                {
                                    _mNoFlyZone.LiftState = false;
                                    BtnConfirm.IsEnabled = false;
                                }
                            }

                        }


                        if (_mNoFlyZone.LiftState)
                        {
                            ReadLiftCode();
                        }
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                LogHelper.Error("基函数", "WinNoFlyZone", ex.Message);
            }


            #endregion
        }

        /// <summary>
        /// 导出发送
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnExport_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_mNoFlyZone.Type == "2")
                {
                    var result = Global.CommData.TcpBuilder.CoderParser.TrySendPrivacy(_mNoFlyZone.LatLngs[0].Y, _mNoFlyZone.LatLngs[0].X, 0, "", 0,
                         _mNoFlyZone.Radius, _mNoFlyZone.Id, PlaneType.Rocker, Global.Listener.Remote.Port,
                         Global.CommData.TcpBuilder.CoderParser.PlaneSourceSysid);
                    Global.CommData.TcpBuilder.CoderParser.SendPluginData(result, Global.Listener.Remote.Address, Global.Listener.Remote.Port);
                    if (Global.Scanner.ClientSocket != null && Global.Scanner.ClientSocket.Connected)
                    {
                        Global.CommData.TcpBuilder.CoderParser.SendPluginData(result, Global.Scanner.ClientSocket);
                    }

                    if (Global.Charger.ClientSocket != null && Global.Charger.ClientSocket.Connected)
                    {
                        Global.CommData.TcpBuilder.CoderParser.SendPluginData(result, Global.Charger.ClientSocket);
                    }

                    if (Global.Station.ClientSocket != null && Global.Station.ClientSocket.Connected)
                    {
                        Global.CommData.TcpBuilder.CoderParser.SendPluginData(result, Global.Station.ClientSocket);
                    }

                    if (Global.RadioStation.ClientSocket != null && Global.RadioStation.ClientSocket.Connected)
                    {
                        Global.CommData.TcpBuilder.CoderParser.SendPluginData(result, Global.RadioStation.ClientSocket);
                    }
                    if (Global.Speechor.ClientSocket != null && Global.Speechor.ClientSocket.Connected)
                    {
                        Global.CommData.TcpBuilder.CoderParser.SendPluginData(result, Global.Speechor.ClientSocket);
                    }
                    if (Global.Commander.ClientSocket != null && Global.Commander.ClientSocket.Connected)
                    {
                        Global.CommData.TcpBuilder.CoderParser.SendPluginData(result, Global.Commander.ClientSocket);
                    }

                }
                else
                {
                    _mNoFlyZone.LatLngs.Where(v => v != null).ToList().ForEach(l =>
                    {
                        var result = Global.CommData.TcpBuilder.CoderParser.TrySendPrivacy(l.Y, l.X, 0, "", 0,
                            38, _mNoFlyZone.Id, PlaneType.Rocker, Global.Listener.Remote.Port,
                            Global.CommData.TcpBuilder.CoderParser.PlaneSourceSysid);
                        Global.CommData.TcpBuilder.CoderParser.SendPluginData(result, Global.Listener.Remote.Address, Global.Listener.Remote.Port);
                        if (Global.Scanner.ClientSocket != null && Global.Scanner.ClientSocket.Connected)
                        {
                            Global.CommData.TcpBuilder.CoderParser.SendPluginData(result, Global.Scanner.ClientSocket);
                        }

                        if (Global.Charger.ClientSocket != null && Global.Charger.ClientSocket.Connected)
                        {
                            Global.CommData.TcpBuilder.CoderParser.SendPluginData(result, Global.Charger.ClientSocket);
                        }

                        if (Global.Station.ClientSocket != null && Global.Station.ClientSocket.Connected)
                        {
                            Global.CommData.TcpBuilder.CoderParser.SendPluginData(result, Global.Station.ClientSocket);
                        }

                        if (Global.RadioStation.ClientSocket != null && Global.RadioStation.ClientSocket.Connected)
                        {
                            Global.CommData.TcpBuilder.CoderParser.SendPluginData(result, Global.RadioStation.ClientSocket);
                        }
                        if (Global.Speechor.ClientSocket != null && Global.Speechor.ClientSocket.Connected)
                        {
                            Global.CommData.TcpBuilder.CoderParser.SendPluginData(result, Global.Speechor.ClientSocket);
                        }
                        if (Global.Commander.ClientSocket != null && Global.Commander.ClientSocket.Connected)
                        {
                            Global.CommData.TcpBuilder.CoderParser.SendPluginData(result, Global.Commander.ClientSocket);
                        }


                    });
                }

                Common.ControlDialog(Global.MainUi.TopDialogContent, Global.MainUi.TopDialog, Resources["CExportCommandSuccess"].ToString(), 2);
            }
            catch (Exception ex)
            {
#if DEBUG
                Common.ControlDialog(Global.MainUi.TopDialogContent, Global.MainUi.TopDialog, ex.Message, 2);
#else
                Common.ControlDialog(Global.MainUi.TopDialogContent, Global.MainUi.TopDialog, Resources["CExportCommandFail"].ToString(), 2);
#endif
            }

        }

        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnImport_OnClick(object sender, RoutedEventArgs e)
        {
            if ((new string[] { ".geojson", ".json", ".shp" }).Contains(Path.GetExtension(_mNoFlyZone.CusPath)))
            {
                if (File.Exists(Path.Combine(_mCusZonePath, _mNoFlyZone.Id)))
                {
                    File.Delete(Path.Combine(_mCusZonePath, _mNoFlyZone.Id));
                }
                File.Copy(Path.Combine(Common.GetXmlAttrValue("adds.xml", PlaneConfig.Device, "Risk_Cv"), _mNoFlyZone.CusPath), Path.Combine(_mCusZonePath, _mNoFlyZone.Id));
            }
        }

        /// <summary>
        /// 应用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnApply_OnClick(object sender, RoutedEventArgs e)
        {
            IsUpdate = false;
            try
            {
                if (!_mNoFlyZone.HaveApplyFor)
                {
                    var risks = Global.MainUi.Mapshow.RiskZone.Markers.ToList()
                        .Where(m => m.Tag != null && ((List<Object>)m.Tag)[0].Equals(_mNoFlyZone.Id)).ToList();
                    if (risks.Count < 1)
                    {
                        return;
                    }
                    var applyNo = "NF" + Common.GenerateProjSn();
                    var webRep = Common.HttpPost(HttpMsg.UploadProApp,
                        new Dictionary<string, string>
                        {
                            {"proj_no",_mNoFlyZone.ProjectSn},
                            {"areaid",_mNoFlyZone.Id},
                            {"app_no",applyNo},
                            {"reason","临时禁飞区解除"},
                            {"effective_time",Script.GetTime(Common.GetStandTime())},
                            {"pi_file",""}
                        },
                        2);
                    if (!string.IsNullOrEmpty(webRep?.Result))
                    {
                        if (webRep.ErrCode == 0)
                        {
                            Global.MainUi.hListDialog.HListDialogMsg(Resources["CApplySubmit"].ToString(), 2);
                            if (Common.IsNumeric(((List<Object>)risks[0].Tag)[1]))
                            {
                                var res = Common.SelectData(Global.SqlcStr, "tb_project_pro_limit",
                                 new[] { "MAX(alter_version) AS max_version" },
                                 new[] { $"proj_no=\'{EscapeSqlValue(_mNoFlyZone.ProjectSn)}\' AND areaid=\'{EscapeSqlValue(_mNoFlyZone.Id)}\'" }, 1);

                                if (!string.IsNullOrEmpty(res) && Global.CommCompent.ProjectResource.ContainsKey(_mNoFlyZone.ProjectSn) && Global.CommCompent.ProjectLocker.TryGetValue(_mNoFlyZone.ProjectSn, out var locker))
                                {
                                    lock (locker)
                                    {
                                        var projectInfo = Global.CommCompent.ProjectResource[_mNoFlyZone.ProjectSn];
                                        var zone = projectInfo.Base.Risks.Find(
                                            r => r.Id.Equals(_mNoFlyZone.Id) && r.Type.Equals("1"));
                                        if (zone != null)
                                        {
                                            var newZone = Newtonsoft.Json.JsonConvert.DeserializeObject<NoFlyZone>(Newtonsoft.Json.JsonConvert.SerializeObject(zone));
                                            newZone.PubTime = DateTime.Now;
                                            newZone.ExpTime = DateTime.Parse(Script.GetTime(Common.GetStandTime()));
                                            newZone.DueTime = DateTime.Now;
                                            newZone.ProjectSn = _mNoFlyZone.ProjectSn;
                                            newZone.SortType = "4S店上传申请";
                                            newZone.Id = applyNo;
                                            newZone.Deleted = 0;
                                            newZone.Synced = 1;
                                            newZone.Tag = "204-5";
                                            newZone.Attach = string.Empty;
                                            Global.ProjectMain.InsertNofly(newZone, 199, int.Parse(res));
                                        }
                                    }

                                }
                            }
                            else
                            {
                                Task.Run(() =>
                                {
                                    System.Threading.SpinWait.SpinUntil(() => false, 1000);
                                    Dispatcher.Invoke(() =>
                                    {
                                        Global.MainUi.hListDialog.Visibility = Visibility.Collapsed;
                                        Global.MainUi.hListDialog.SelectedIndex = 0;
                                    });
                                });
                            }
                            IsUpdate = true;
                        }
                        else
                        {
                            Global.MainUi.hListDialog.HListDialogMsg(webRep.Message, 3);
                        }
                    }
                    else
                    {
                        Global.MainUi.hListDialog.HListDialogMsg(Resources["CApplyFailed"].ToString(), 3);
                    }
                }
                else
                {
                    Global.MainUi.hListDialog.HListDialogMsg(Resources["CNoRequestRepeating"].ToString(), 3);
                }
            }
            catch (Exception ex)
            {
#if DEBUG
                Common.ControlDialog(Global.MainUi.TopDialogContent, Global.MainUi.TopDialog, ex.Message, 2);
#endif
            }
        }

        /// <summary>
        /// 获取解除码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnObtain_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!_mNoFlyZone.HaveLiftCode)
                {
                    _mNoFlyZone.HaveLiftCode = true;
                    Global.MainUi.DeleteLift(Global.MainUi.Mapshow, _mNoFlyZone.Id);
                    IsUpdate = true;
                }
                else
                {
                    Global.MainUi.hListDialog.HListDialogMsg(Resources["CNoLiftCode"].ToString(), 3);
                }
            }
            catch (Exception ex)
            {
#if DEBUG
                Global.MainUi.hListDialog.HListDialogMsg(ex.Message, 3);
                OtherFunctions.SaveSysLog("WinNoFlyZone.xaml.cs=>BtnObtain_OnClick", ex.StackTrace);
#endif
            }
        }
        /// <summary>
        /// 提交解除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnConfirm_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!_mNoFlyZone.LiftState && _mNoFlyZone.HaveLiftCode)
                {
                    if (!string.IsNullOrWhiteSpace(_mLiftCode))
                    {
                        TextDistrict.Text = _mNoFlyZone.DistrictName;
                        TextDistrict.BorderThickness = new Thickness(0, 0, 0, 0);
                        if (string.Compare(_mLiftCode, _mNoFlyZone.LiftCode, StringComparison.Ordinal) == 0)
                        {
                            BtnApply.IsEnabled = false;
                            BtnObtain.IsEnabled = false;
                            DueTime.IsEnabled = false;
                            BtnDelete.IsEnabled = false;
                            TbName.Visibility = Visibility.Collapsed;
                            TbDistrict.Visibility = Visibility.Collapsed;
                            TbCoordinate.Visibility = Visibility.Collapsed;
                            TbDueTime.Visibility = Visibility.Collapsed;
                            TextName.Visibility = Visibility.Collapsed;
                            TextDistrict.Visibility = Visibility.Collapsed;
                            TextCoordinate.Visibility = Visibility.Collapsed;
                            BtnConfirm.IsEnabled = false;
                            DueTime.Visibility = Visibility.Collapsed;
                            IsUpdate = true;
                            Task.Factory.StartNew(() =>
                            {
                                Dispatcher.Invoke(() => { _mNoFlyZone.LiftState = true; });
                                var webRep = Common.HttpPost(HttpMsg.UpApprovalInfo,
                                           new Dictionary<string, string>
                                           {
                                               {"appr_no",_mNoFlyZone.ApproveNo},
                                               {"proj_no",_mNoFlyZone.ProjectSn},
                                               {"areaid",_mNoFlyZone.Id},
                                               {"cmd_title",_mNoFlyZone.Name},
                                               {"louse_desc",_mNoFlyZone.LiftCode},
                                               {"type",_mNoFlyZone.LiftType.ToString()},
                                               {"longitude",Math.Round(_mNoFlyZone.Center.X,6).ToString(CultureInfo.InvariantCulture)},
                                               {"latitude",Math.Round(_mNoFlyZone.Center.Y,6).ToString(CultureInfo.InvariantCulture)}
                                           }, 3);
                                if (!string.IsNullOrEmpty(webRep?.Result))
                                {
                                    if (webRep.ErrCode == 0)
                                    {
                                        Task.Run(() =>
                                        {
                                            Task.Run(async () =>
                                            {
                                                File.Copy(_mNoFlyZone.CusPath, Path.Combine(_mCusZonePath, _mNoFlyZone.Id), true);
                                                if (Global.CommData.IsLinked)
                                                {
                                                    await Task.Delay(1000);
                                                    Global.CommData.TcpBuilder.CoderParser.SendLzuType(2, 0, _mNoFlyZone.Id, i => Global.CommData.ConvertByteLzf = i);
                                                }

                                            });
                                            var lifeFiles =
                                                Directory.GetFiles(Environment.CurrentDirectory + "\\LiftFile\\");
                                            lifeFiles.ToList().ForEach(l =>
                                            {
                                                var c = File.ReadAllText(l);
                                                if (string.Compare(c, "", StringComparison.Ordinal) != 0 &&
                                                    Regex.IsMatch(c, $"\"Id\":\"{_mNoFlyZone.Id}")) File.Delete(l);
                                            });
                                            if (Common.IsNumeric(_mNoFlyZone.Synced))
                                            {
                                                var res = Common.SelectData(Global.SqlcStr, "tb_project_pro_limit",
                                                       new[] { "MAX(alter_version) AS max_version" },
                                                       new[]
                                                       {
                                    $"proj_no=\'{EscapeSqlValue(_mNoFlyZone.ProjectSn)}\' AND areaid=\'{EscapeSqlValue(_mNoFlyZone.Id)}\'"
                                                       }, 1);

                                                if (!string.IsNullOrEmpty(res))
                                                {
                                                    if (Global.CommCompent.ProjectLocker.TryGetValue(_mNoFlyZone.ProjectSn,
                                                            out var locker))
                                                        lock (locker)
                                                        {
                                                            if (Global.CommCompent.ProjectResource.TryGetValue(_mNoFlyZone.ProjectSn,
                                                                out var resouece))
                                                            {
                                                                var noFly = resouece.Base.Limits.Find(r => r.Id.Equals(_mNoFlyZone.Id));
                                                                if (noFly != null)
                                                                {
                                                                    var target =
                                                                        Newtonsoft.Json.JsonConvert.DeserializeObject<NoFlyZone>(Newtonsoft.Json
                                                                            .JsonConvert.SerializeObject(noFly));
                                                                    target.ProjectSn = _mNoFlyZone.ProjectSn;
                                                                    target.SortType = "云端禁飞区";
                                                                    target.Approve = 1;
                                                                    Global.ProjectMain.InsertNofly(target, 201, int.Parse(res));
                                                                }
                                                            }


                                                        }
                                                }
                                            }
                                        });

                                    }
                                    else
                                    {
                                        Global.MainUi.hListDialog.HListDialogMsg(webRep.Message, 3);
                                    }

                                }
                                else
                                {
                                    Global.MainUi.hListDialog.HListDialogMsg(Resources["CUnlockFailed"].ToString(), 2);
                                }
                            });
                        }
                        else
                        {
                            Global.MainUi.hListDialog.HListDialogMsg(Resources["CUnlockFailed"].ToString(), 2);
                        }
                    }
                    else
                    {
                        if (WriteLiftCode(_mNoFlyZone.LiftCode))
                        {
                            TextDistrict.Text = _mNoFlyZone.DistrictName;
                            TextDistrict.BorderThickness = new Thickness(0, 0, 0, 0);
                            BtnApply.IsEnabled = false;
                            BtnObtain.IsEnabled = false;
                            DueTime.IsEnabled = false;
                            BtnDelete.IsEnabled = false;
                            TbName.Visibility = Visibility.Collapsed;
                            TbDistrict.Visibility = Visibility.Collapsed;
                            TbCoordinate.Visibility = Visibility.Collapsed;
                            TbDueTime.Visibility = Visibility.Collapsed;
                            TextName.Visibility = Visibility.Collapsed;
                            TextDistrict.Visibility = Visibility.Collapsed;
                            TextCoordinate.Visibility = Visibility.Collapsed;
                            BtnConfirm.IsEnabled = false;
                            DueTime.Visibility = Visibility.Collapsed;
                            IsUpdate = true;
                            Task.Run(() =>
                            {
                                var webRep = Common.HttpPost(HttpMsg.UpApprovalInfo,
                                    new Dictionary<string, string>
                                    {
                                        {"appr_no",_mNoFlyZone.ApproveNo},
                                        {"proj_no",_mNoFlyZone.ProjectSn},
                                        {"areaid",_mNoFlyZone.Id},
                                        {"cmd_title",_mNoFlyZone.Name},
                                        {"louse_desc",_mNoFlyZone.LiftCode},
                                        {"type",_mNoFlyZone.LiftType.ToString()},
                                        {"longitude",Math.Round(_mNoFlyZone.Center.X,6).ToString(CultureInfo.InvariantCulture)},
                                        {"latitude",Math.Round(_mNoFlyZone.Center.Y,6).ToString(CultureInfo.InvariantCulture)}
                                    }, 3);
                                if (!string.IsNullOrEmpty(webRep?.Result))
                                {
                                    if (webRep.ErrCode == 0)
                                    {
                                        File.Copy(_mNoFlyZone.CusPath, Path.Combine(_mCusZonePath, _mNoFlyZone.Id), true);
                                        var lifeFiles =
                                            Directory.GetFiles(Environment.CurrentDirectory + "\\LiftFile\\");
                                        lifeFiles.ToList().ForEach(l =>
                                        {
                                            var c = File.ReadAllText(l);
                                            if (string.Compare(c, "", StringComparison.Ordinal) != 0 &&
                                                Regex.IsMatch(c, $"\"Id\":\"{_mNoFlyZone.Id}")) File.Delete(l);
                                        });
                                        Dispatcher.Invoke(() => { _mNoFlyZone.LiftState = true; });
                                        if (Common.IsNumeric(_mNoFlyZone.Synced))
                                        {
                                            var res = Common.SelectData(Global.SqlcStr, "tb_project_pro_limit",
                                                  new[] { "MAX(alter_version) AS max_version" },
                                                  new[]
                                                  {
                                    $"proj_no=\'{EscapeSqlValue(_mNoFlyZone.ProjectSn)}\' AND areaid=\'{EscapeSqlValue(_mNoFlyZone.Id)}\'"
                                                  }, 1);

                                            if (!string.IsNullOrEmpty(res) && Global.CommCompent.ProjectLocker.TryGetValue(_mNoFlyZone.ProjectSn,
                                                    out var locker))
                                                lock (locker)
                                                {
                                                    if (Global.CommCompent.ProjectResource.TryGetValue(_mNoFlyZone.ProjectSn,
                                                        out var resouece))
                                                    {
                                                        var noFly = resouece.Base.Limits.Find(r => r.Id.Equals(_mNoFlyZone.Id));
                                                        if (noFly != null)
                                                        {
                                                            var target =
                                                                Newtonsoft.Json.JsonConvert.DeserializeObject<NoFlyZone>(Newtonsoft.Json
                                                                    .JsonConvert.SerializeObject(noFly));
                                                            target.ProjectSn = _mNoFlyZone.ProjectSn;
                                                            target.SortType = "sith离线解锁";
                                                            target.Approve = 1;
                                                            Global.ProjectMain.InsertNofly(target, 201, int.Parse(res));
                                                        }
                                                    }


                                                }
                                        }
                                    }
                                    else
                                    {
                                        Global.MainUi.hListDialog.HListDialogMsg(webRep.Message, 3);
                                    }

                                }
                                else
                                {
                                    Global.MainUi.hListDialog.HListDialogMsg(Resources["CUnlockFailed"].ToString(), 2);
                                }
                            });


                        }
                        else
                        {
                            Global.MainUi.hListDialog.HListDialogMsg(Resources["CFreeFly"].ToString(), 1);
                        }
                    }
                }
                else
                {
                    Global.MainUi.hListDialog.HListDialogMsg(Resources["CConfirmUnlocked"].ToString(), 2);
                }
            }
            catch (Exception ex)
            {
                Global.MainUi.hListDialog.HListDialogMsg(Resources["CUnlockFailed"].ToString(), 2);
                LogHelper.Error("禁飞区", "提交解除失败", ex.Message);
            }
        }

        /// <summary>
        /// 读取解除码
        /// </summary>
        private void ReadLiftCode()
        {
            _mLiftCode = Common.GetReg("SOFTWARE\\", "DroneLifting");

            if (!string.IsNullOrWhiteSpace(_mLiftCode))
            {
                var codeBytes = new byte[16];
                var strs = _mLiftCode.Split('-');
                for (var i = 0; i < strs.Length; i++)
                {
                    codeBytes[i] = Convert.ToByte(strs[i], 16);
                }

                var liftStr = Encoding.Default.GetString(codeBytes).Trim('\0');
                Task.Run(() =>
                {
                    var webRep = Common.HttpPost(HttpMsg.WriteLiftCover,
                            new Dictionary<string, string>
                            {
                                {"appr_no",_mNoFlyZone.ApproveNo},
                                {"proj_no",_mNoFlyZone.ProjectSn},
                                {"blob_ver","1"},
                                {"areaid",_mNoFlyZone.Id},
                                {"serial_no",liftStr},
                                {"type",Script.GetLiftSign(liftStr).ToString()},
                                {"prj_queue","1"}
                            }, 2);
                    if (!string.IsNullOrEmpty(webRep?.Result))
                    {
                        if (webRep.ErrCode == 0)
                        {
                            var res =
                                Newtonsoft.Json.JsonConvert.DeserializeObject<ProLiftRate>(webRep.Result);
                            if (res.Count > 0)
                            {
                                if (res.Items[res.Count - 1].State == 3)
                                {
                                    Dispatcher.Invoke(() => { _mNoFlyZone.LiftState = false; });
                                }
                                else
                                {
                                    Dispatcher.Invoke(() => { _mNoFlyZone.LiftState = true; });
                                    if (!string.IsNullOrEmpty(res.Items[res.Count - 1].FiList) && (new string[] { ".geojson", ".json", ".shp" }).Contains(Path.GetExtension(_mNoFlyZone.CusPath)))
                                    {
                                        File.Copy(_mNoFlyZone.CusPath, Path.Combine(_mCusZonePath, _mNoFlyZone.Id), true);

                                        try
                                        {
                                            if (Common.IsNumeric(_mNoFlyZone.Synced))
                                            {

                                                var proFile = res.Items[res.Count - 1].FiList.Split(',');


                                                Global.CommCompent.ProjectLocker.TryGetValue(_mNoFlyZone.ProjectSn,
                                                    out var locker);
                                                var projInfo = Common.SelectData(Global.SqlcStr, "tb_project_info",
                                                    new[] { "proj_img" },
                                                    new[] { $"proj_sn=\'{EscapeSqlValue(_mNoFlyZone.ProjectSn)}\'" }, 1);
                                                if (!string.IsNullOrEmpty(projInfo))
                                                {
                                                    if (!string.IsNullOrEmpty(proFile[5]) && (Common.IsNumeric(proFile[8])))
                                                    {

                                                        var pars =
                                                            Common.HttpPost(HttpMsg.DownLimitData, new Dictionary<string, string>
                                                            {
                                                            { "load_no", proFile[5] },
                                                            { "load_type", proFile[8] }
                                                            }, 2);
                                                        if (!string.IsNullOrEmpty(pars?.Result))
                                                        {
                                                            if (pars.ErrCode == 0)
                                                            {
                                                                var limList =
                                                                    Newtonsoft.Json.JsonConvert
                                                                        .DeserializeObject<ProJection>(
                                                                            pars.Result);
                                                                switch (limList.LoadType)
                                                                {
                                                                    //图像
                                                                    case 180 when limList.List.Count > 0 &&
                                                                                  Global.CommCompent.ProjectResource
                                                                                      .ContainsKey(
                                                                                          _mNoFlyZone.ProjectSn) &&
                                                                                  Global.CommCompent.ProjectLocker
                                                                                      .TryGetValue(
                                                                                          _mNoFlyZone.ProjectSn,
                                                                                          out locker):
                                                                        lock (locker)
                                                                        {
                                                                            if (!string.IsNullOrEmpty(projInfo))
                                                                                if (Global.CommCompent.ProjectResource
                                                                                    .TryGetValue(
                                                                                        _mNoFlyZone.ProjectSn,
                                                                                        out var resouece))
                                                                                {
                                                                                    var noFly = resouece.Base.Limits
                                                                                        .Find(r => r.Id.Equals(
                                                                                            _mNoFlyZone.Id));
                                                                                    if (noFly != null)
                                                                                    {
                                                                                        var target =
                                                                                            Newtonsoft.Json
                                                                                                .JsonConvert
                                                                                                .DeserializeObject<
                                                                                                    NoFlyZone>(
                                                                                                    Newtonsoft.Json
                                                                                                        .JsonConvert
                                                                                                        .SerializeObject(
                                                                                                            noFly));
                                                                                        target.ProjectSn =
                                                                                            _mNoFlyZone.ProjectSn;
                                                                                        target.SortType = "云端禁飞区";
                                                                                        target.Approve = 1;
                                                                                        Global.ProjectMain.InsertNofly(
                                                                                            target, 201,
                                                                                            int.Parse(
                                                                                                res.Items[
                                                                                                        res.Count -
                                                                                                        1]
                                                                                                    .Version));
                                                                                    }
                                                                                }


                                                                            return;
                                                                        }

                                                                    //非图像
                                                                    case 180:
                                                                        return;
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        var res1 = Common.SelectData(Global.SqlcStr, "tb_project_pro_limit",
                                                            new[] { "MAX(alter_version) AS max_version" },
                                                            new[]
                                                            {
                                                            $"proj_no=\'{EscapeSqlValue(_mNoFlyZone.ProjectSn)}\' AND areaid=\'{EscapeSqlValue(_mNoFlyZone.Id)}\'"
                                                            }, 1);

                                                        if (!string.IsNullOrEmpty(res1))
                                                        {
                                                            if (Global.CommCompent.ProjectLocker.TryGetValue(
                                                                _mNoFlyZone.ProjectSn,
                                                                out var locker3))
                                                                lock (locker3)
                                                                {
                                                                    if (Global.CommCompent.ProjectResource.TryGetValue(
                                                                        _mNoFlyZone.ProjectSn,
                                                                        out var resouece))
                                                                    {
                                                                        var noFly =
                                                                            resouece.Base.Limits.Find(r =>
                                                                                r.Id.Equals(_mNoFlyZone.Id));
                                                                        if (noFly != null)
                                                                        {
                                                                            var target =
                                                                                Newtonsoft.Json.JsonConvert.DeserializeObject<
                                                                                    NoFlyZone>(Newtonsoft.Json
                                                                                    .JsonConvert.SerializeObject(noFly));
                                                                            target.ProjectSn = _mNoFlyZone.ProjectSn;
                                                                            target.SortType = "云端禁飞区";
                                                                            target.Approve = 1;
                                                                            Global.ProjectMain.InsertNofly(target, 201,
                                                                                int.Parse(
                                                                                    res.Items[res.Count - 1].Version));
                                                                        }
                                                                    }


                                                                }
                                                        }

                                                    }

                                                }
                                            }
                                        }
                                        catch (Exception)
                                        {

                                        }
                                    }
                                }

                            }
                            else
                            {
                                Dispatcher.Invoke(() =>
                                {
                                    Global.MainUi.hListDialog.HListDialogMsg(Resources["CUnlockFailed"].ToString(), 2);
                                    _mNoFlyZone.LiftState = false;
                                });
                            }

                        }
                        else
                        {
                            Dispatcher.Invoke(() =>
                            {
                                Global.MainUi.hListDialog.HListDialogMsg(webRep.Message, 2);
                                _mNoFlyZone.LiftState = false;
                            });
                        }

                    }
                    else
                    {
                        Dispatcher.Invoke(() =>
                        {
                            Global.MainUi.hListDialog.HListDialogMsg(Resources["CUnlockFailed"].ToString(), 2);
                            _mNoFlyZone.LiftState = false;
                        });
                    }

                });
            }
            else
            {
                _mNoFlyZone.LiftState = false;
            }

        }

        /// <summary>
        /// 写入解除码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        private bool WriteLiftCode(string code)
        {
            var ciphertext = new byte[16];

            var liftUnionCode = Encoding.Default.GetBytes(_mNoFlyZone.LiftCode).Take(11).ToArray();

            var lift = Encoding.Default.GetBytes(_mNoFlyZone.LiftCode).ToList();

            if (liftUnionCode.Length < 1)
            {
                lift = ciphertext.ToList();
            }

            while (lift.Count < ciphertext.Length)
            {
                lift.Add(0);
            }

            ciphertext = lift.ToArray();

            TYZH_Encrypt(ref ciphertext[0], 0);

            var liftStr = string.Empty;
            for (var i = 0; i < 15; i++)
            {
                liftStr = liftStr + ciphertext[i].ToString("X2") + "-";
            }

            liftStr += ciphertext[15].ToString("X2");

            Common.SetReg("SOFTWARE\\", "DroneLifting", liftStr);

            _mLiftCode = Common.GetReg("SOFTWARE\\", "DroneLifting");

            if (!string.IsNullOrWhiteSpace(_mLiftCode))
            {
                var cipCode = new byte[16];


                var strs = _mLiftCode.Split('-');
                for (var i = 0; i < strs.Length; i++)
                {
                    cipCode[i] = Convert.ToByte(strs[i], 16);
                }

                var liftFileByte = Convert.FromBase64String(File.ReadAllText(_mLiftFile, Encoding.Default));

                TYZH_Decrypt(ref cipCode[0]);



                if (cipCode.SequenceEqual(liftFileByte))
                {

                    var liftDict = new Dictionary<string, int>();


                    var lifeFiles = Directory.GetFiles(Environment.CurrentDirectory + "\\LiftFile\\");
                    lifeFiles.ToList().ForEach(l =>
                    {
                        var c = File.ReadAllText(l);
                        if (_mNoFlyZone.Id != null)
                            if ((string.Compare(c, "", StringComparison.Ordinal) != 0) && (Regex.IsMatch(c, "\"Id\":\"" + _mNoFlyZone.Id + "\"")))
                                liftDict.Add(l, 1);
                    });

                    return liftDict.Count > 0;
                }
            }

            return false;
        }

        /// <summary>
        /// 删除操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var overlay = Global.MainUi.Mapshow.RiskZone;
                overlay.ZIndex = 10;
                var risks = Global.MainUi.Mapshow.RiskZone.Markers.ToList().Where(m => m.Tag != null && ((List<Object>)m.Tag)[0].Equals(_mNoFlyZone.Id));
                if (risks.Any())
                {
                    var noFlyZone = Global.MainUi.Mapshow.NoFlyZone;
                    noFlyZone.ZIndex = 9;
                    var nofly = Global.MainUi.Mapshow.NoFlyZone.Markers.ToList().Where(m => m.Tag != null && m.Tag.ToString().IndexOf(_mNoFlyZone.Id, StringComparison.Ordinal) != -1);
                    var roadZone = Global.MainUi.Mapshow.RoadMarker;
                    roadZone.ZIndex = 6;
                    var road = Global.MainUi.Mapshow.RoadMarker.Markers.ToList().Where(m => m.Tag != null && ((string[])m.Tag).Contains(_mNoFlyZone.Id));
                    #region 图层删除

                    if (_mNoFlyZone.CusPath.Equals(""))
                    {
                        risks.ToList().ForEach(m => overlay.Markers.Remove(m));
                    }
                    else
                    {
                        if (Global.MainUi.Mapshow.RiskSource.ContainsKey(_mNoFlyZone.Id))
                            Global.MainUi.Mapshow.RiskSource.Remove(_mNoFlyZone.Id);
                        if ((new string[] { ".geojson", ".json" }).Contains(Path.GetExtension(_mNoFlyZone.CusPath)))
                        {
                            Common.DeleteLayerByFile(Global.MainUi.Mapshow, path => path.Equals(_mNoFlyZone.CusPath));
                        }
                        else
                        {
                            Common.DeleteLayerByExt(Global.MainUi.Mapshow, path => Common.GetFileNameWithoutSuffix(path).Equals(Common.GetFileNameWithoutSuffix(_mNoFlyZone.CusPath)));
                        }
                    }

                    nofly.ToList().ForEach(m => noFlyZone.Markers.Remove(m));
                    road.ToList().ForEach(m => roadZone.Markers.Remove(m));
                    if (File.Exists(Path.Combine(_mCusZonePath, _mNoFlyZone.Id)))
                        File.Delete(Path.Combine(_mCusZonePath, _mNoFlyZone.Id));
                    #endregion

                    if (!string.IsNullOrWhiteSpace(_mNoFlyZone.Id) && _mNoFlyZone.Id.Length >= 12 && (!_mNoFlyZone.Id.Substring(8, 2).Equals("15")))
                    {
                        Common.DeleteData(Global.SqlcStr, "tb_project_limit_area",
                            new[] { $"FIND_IN_SET(areaid,\'{EscapeSqlValue(_mNoFlyZone.Id)}\')" });
                    }
                    if (Common.IsNumeric(_mNoFlyZone.Synced))
                    {
                        var projInfo = Common.SelectData(Global.SqlcStr, "tb_project_info",
                            new[] { "proj_img" },
                            new[] { $"proj_sn=\'{EscapeSqlValue(_mNoFlyZone.ProjectSn)}\'" }, 1);
                        if (!string.IsNullOrEmpty(projInfo))
                        {
                            var res = Common.SelectData(Global.SqlcStr, "tb_project_pro_limit",
                                 new[] { "MAX(alter_version) AS max_version" },
                                 new[] { $"proj_no=\'{EscapeSqlValue(_mNoFlyZone.ProjectSn)}\' AND areaid=\'{EscapeSqlValue(_mNoFlyZone.Id)}\'" }, 1);

                            if (!string.IsNullOrEmpty(res) && Global.CommCompent.ProjectResource.ContainsKey(_mNoFlyZone.ProjectSn) && Global.CommCompent.ProjectLocker.TryGetValue(_mNoFlyZone.ProjectSn, out var locker))
                            {
                                lock (locker)
                                {
                                    var projectInfo = Global.CommCompent.ProjectResource[_mNoFlyZone.ProjectSn];
                                    var zone = projectInfo.Base.Risks.Find(
                                        r => r.Id.Equals(_mNoFlyZone.Id) && r.Type.Equals("1"));
                                    if (zone != null)
                                    {
                                        var newZone = Newtonsoft.Json.JsonConvert.DeserializeObject<NoFlyZone>(Newtonsoft.Json.JsonConvert.SerializeObject(zone));
                                        newZone.PubTime = DateTime.Now;
                                        newZone.ExpTime = DateTime.Parse(Script.GetTime(Common.GetStandTime()));
                                        newZone.DueTime = DateTime.Now;
                                        newZone.ProjectSn = _mNoFlyZone.ProjectSn;
                                        newZone.SortType = "4S店删除风险区";
                                        newZone.Type = "3";
                                        newZone.Deleted = 1;
                                        newZone.Tag = "204-6";
                                        newZone.Attach = string.Empty;
                                        Global.ProjectMain.InsertNofly(newZone, 199, int.Parse(res));
                                    }
                                }

                            }
                        }

                    }

                    var key = _mNoFlyZone.Id;
                    if (Global.MainUi.Mapshow.SelectedArea.ContainsKey(key))
                        Global.MainUi.Mapshow.SelectedArea.Remove(key);

                    Global.MainUi.Mapshow.NoFlyZone.Markers.ToList().ForEach(m =>
                    {
                        if (m.Shape is System.Windows.Shapes.Path shapePath && shapePath.Stroke is SolidColorBrush stroke && stroke.Color != Color.FromArgb(255, 255, 255, 0))
                        {
                            Global.MainUi.Mapshow.NoFlyZone.Markers.Remove(m);
                        }
                        else
                        {
                            if (m.Tag is string[] obj && obj[0].Equals(key))
                            {
                                Global.MainUi.Mapshow.NoFlyZone.Markers.Remove(m);
                            }
                        }
                    });
                    if (Global.MainUi.Mapshow.Polygons.ContainsKey(key))
                        Global.MainUi.Mapshow.Polygons.Remove(key);
                    Global.MainUi.Mapshow.Redraw();
                    if (Global.CommData.IsLinked)
                        Global.CommData.TcpBuilder.CoderParser.ClearSetPrivacyArea();
                    Common.ControlDialog(Global.MainUi.TopDialogContent, Global.MainUi.TopDialog, Resources["CDeleteSuccess"].ToString(), 1, delegate
                    {
                        Global.MainUi.TideCutPrivacyArea();
                        Dispatcher.Invoke(() =>
                        {
                            Close();
                        });
                    });

                }
                else
                {
                    Overlay noFly = Global.MainUi.Mapshow.NoFlyZone;
                    noFly.ZIndex = 1000;
                    IEnumerable<GMapMarker> nofly =
                        Global.MainUi.Mapshow.NoFlyZone.Markers.ToList().Where(m => m.Tag != null && m.Tag.ToString().IndexOf(_mNoFlyZone.Id, StringComparison.Ordinal) != -1);
                    Overlay road = Global.MainUi.Mapshow.RoadMarker;
                    road.ZIndex = 1000;
                    IEnumerable<GMapMarker> roadList =
                        Global.MainUi.Mapshow.RoadMarker.Markers.ToList().Where(m => m.Tag != null && ((string[])m.Tag).Contains(_mNoFlyZone.Id));

                    nofly.ToList().ForEach(m => noFly.Markers.Remove(m));
                    roadList.ToList().ForEach(m => road.Markers.Remove(m));

                    var key = _mNoFlyZone.Id;
                    if (Global.MainUi.Mapshow.SelectedArea.ContainsKey(key))
                        Global.MainUi.Mapshow.SelectedArea.Remove(key);

                    Global.MainUi.Mapshow.NoFlyZone.Markers.ToList().ForEach(m =>
                    {
                        if (m.Shape is System.Windows.Shapes.Path shapePath && shapePath.Stroke is SolidColorBrush stroke && stroke.Color != Color.FromArgb(255, 255, 255, 0))
                        {
                            Global.MainUi.Mapshow.NoFlyZone.Markers.Remove(m);
                        }
                        else
                        {
                            if (m.Tag is string[] obj && obj[0].Equals(key))
                            {
                                Global.MainUi.Mapshow.NoFlyZone.Markers.Remove(m);
                            }
                        }
                    });
                    if (Global.MainUi.Mapshow.Polygons.ContainsKey(key))
                        Global.MainUi.Mapshow.Polygons.Remove(key);
                    Global.MainUi.Mapshow.Redraw();
                    Common.ControlDialog(Global.MainUi.TopDialogContent, Global.MainUi.TopDialog, Resources["CDeleteSuccess"].ToString(), 1);
                    DialogResult = true;
                    Close();
                }
                IsUpdate = true;
            }
            catch (Exception ex)
            {
                Common.ControlDialog(Global.MainUi.TopDialogContent, Global.MainUi.TopDialog, Resources["CDeleteFailed"].ToString(), 2);
                LogHelper.Error("禁飞区", "风险区删除", ex.Message);
            }
        }

        /// <summary>
        /// 转义SQL字符串值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSqlValue(string value)
        {
            return value?.Replace("\\", "\\\\").Replace("'", "''");
        }
    }
}
