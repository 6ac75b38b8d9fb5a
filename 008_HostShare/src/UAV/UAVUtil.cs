/*
 * Static helpers that drive a UAVItem. Most command methods pass the target through InnerInit, ask
 * the item for a transaction object, attach the caller's message handler and hand it to
 * BeginTransact, so outcomes arrive through handlers rather than return values. Connect wires the
 * item's telemetry and transaction events into the shared TransMonitor and starts connecting,
 * while QuickConnect and PrepareLink first pick a link on AppLinkMgr's FPLinks. Some transactions
 * get their own done handlers that log the result, turn downloaded missions or logs into files, or
 * push a new user-telemetry setup onto the item. State shared between calls lives on the item:
 * UsrCmd, UsrTlmCfg, UsrTlmData and the "UavOperState" property.
 */
namespace HostShare.UAV
{
    using Component.GIS;
    using Component.Transact;
    using Component.UAV;
    using Component.UObj;
    using Component.Share;
    using HostShare.GUI;
    using HostShare.Service;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public static partial class UAVUtil
    {
        /// <summary>
        /// Shared monitor that Connect subscribes to every connected item's telemetry and
        /// transaction events.
        /// </summary>
        public static WinTransMonitor TransMonitor => TransMonitorHolder.Monitor;

        public delegate bool UavModelHandle(UAVItem.PrepareMode mode);
        /// <summary>
        /// Raised by SetHilMode before the item is resolved; the bool each subscriber returns is
        /// ignored.
        /// </summary>
        public static event UavModelHandle SetUavMode = null;
        /// <summary>
        /// Subscribers to SetUavMode hear HIL or REAL first, then the resolved item's HilMode flag
        /// is set to the same choice.
        /// </summary>
        public static void SetHilMode(bool isHilMode, UAVItem aItem = null)
        {
            if (SetUavMode != null) SetUavMode(isHilMode ? UAVItem.PrepareMode.HIL : UAVItem.PrepareMode.REAL);
            InnerInit(ref aItem);
            aItem.HilMode = isHilMode;
        }

        /// <summary>
        /// Starts an arm transaction; DoDisArm is the same call with false, so the two differ only
        /// in that flag.
        /// </summary>
        public static void DoArm(UAVItem aItem = null, TransactBase.TransactMsgHandler handler = null)
        {
            InnerInit(ref aItem);
            var trans = aItem.NewTransactArm(true);
            trans.EvTransactMsg += handler;
            aItem.BeginTransact(trans);
        }

        public static void DoDisArm(UAVItem aItem = null, TransactBase.TransactMsgHandler handler = null)
        {
            InnerInit(ref aItem);
            var trans = aItem.NewTransactArm(false);
            trans.EvTransactMsg += handler;
            aItem.BeginTransact(trans);
        }

        /// <summary>takeoff</summary>
        public static void DoTakeOff(UAVItem aItem = null, TransactBase.TransactMsgHandler handler = null)
        {
            // aItem is passed by ref, so InnerInit may replace a null argument, and every later
            // line uses whatever item it leaves there.
            InnerInit(ref aItem);
            // UsrCmd.Alt is divided by 10 before sending, so a stored Alt of 1200 goes out as 120,
            // while Speed is passed unchanged.
            var trans = aItem.NewTransactTakeoff(aItem.UsrCmd.Alt/10, aItem.UsrCmd.Speed);
            trans.EvTransactMsg += handler;
            aItem.BeginTransact(trans);
        }

        public static void SetFakeGps(bool fakeGps, UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            aItem.FakeGps = fakeGps;
        }

        /// <summary>
        /// Starts a read of the CurLLA field and returns true as soon as the read is queued,
        /// whatever the read later reports.
        /// </summary>
        public static bool SetDescentPos(AbsPos loc, float radius, UAVItem aItem = null, TransactBase.TransactMsgHandler handler = null)
        {
            InnerInit(ref aItem);

            var trans = aItem.NewTransactReadField(UavFieldMeta.CurLLA.FieldID);
            // Declared as null first so the lambda below can name itself and unsubscribe from
            // inside its own body.
            TransactReadField.EvTransDone onTransReadDescentAlt = null;
            onTransReadDescentAlt = new TransactReadField.EvTransDone(sender =>
            {
                var localTrans = (TransactReadField)sender;
                // Unsubscribing on the first completion keeps this one-off handler from running
                // again if the transaction object raises EvTransactDone later.
                localTrans.EvTransactDone -= onTransReadDescentAlt;
                // Only a failed read is acted on, by logging an error; a successful read is left
                // to the caller's message handler.
                if (localTrans.TransactSucc == false)
                {
                    LogHelper.WriteLog(LogHelper.LogType.Error, "读取安全高度失败");
                    return;
                }
            });
            trans.EvTransactMsg += handler;
            trans.EvTransactDone += onTransReadDescentAlt;
            aItem.BeginTransact(trans);
            return true;//OK
        }

        /// <summary>
        /// Returns false when FPLinks.Measure() yields null; otherwise success means FPLinks ended
        /// up with a current link.
        /// </summary>
        public static bool PrepareLink(UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            if (AppLinkMgr.Instance.FPLinks.Measure() == null)
            {
                return false;
            }
            return (AppLinkMgr.Instance.FPLinks.CurLink != null);
        }

        public static bool QuickConnect(UAVItem aItem = null)
        {
            InnerInit(ref aItem);

            // Measurement is stopped while a link is chosen and restarted just before Connect,
            // whichever branch picks the link.
            AppLinkMgr.Instance.FPLinks.StopMeasure();
            // Looks for a link among the configured device and simulator addresses, in that list
            // order, and uses it directly when one is found.
            var link = FPLink.Find(new List<string>() { ConfigurationManager.DevLinkIP, ConfigurationManager.SimuLinkIP });
            if (link != null)
            {
                AppLinkMgr.Instance.FPLinks.CurLink = link; 
            }
            else
            {
                // With no configured link found, a fresh measurement is the fallback; if that
                // yields null the method returns false before StartMeasure, so measuring stays
                // stopped.
                if (AppLinkMgr.Instance.FPLinks.Measure() == null)
                {
                    return false;
                }
                
            }
            AppLinkMgr.Instance.FPLinks.StartMeasure();
            return Connect(aItem);
        }

        /// <summary>
        /// Returns true once connecting has started; the outcome is reported later through
        /// OnConnectDone or OnConnectFail.
        /// </summary>
        public static bool Connect(UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            // A link is prepared only when the item has none, and the second check catches the
            // case where preparation still left it without one.
            if (aItem.Link == null)
                PrepareLink(aItem);
            if (aItem.Link == null)
            {
                LogHelper.WriteLog(LogHelper.LogType.Error, $"UAV[{aItem.Name}]：未连接到飞控分站,无法连接到飞控");
                return false;
            }

            // These monitor handlers and the transaction-mode lambda are added with += on every
            // call, so calling Connect again on the same item subscribes them again.
            aItem.EvUsrTlmSend += TransMonitor.OnTMUsrTlmSend;
            aItem.EvUsrTlmRecv += TransMonitor.OnTMUsrTlmRecv;

            // Clearing EvConnected and EvConnectFail before adding means repeated calls replace
            // the connect callbacks instead of stacking them.
            aItem.EvConnected = null;
            aItem.EvConnected += OnConnectDone;
            aItem.EvConnectFail = null;
            aItem.EvConnectFail += OnConnectFail;
            aItem.EvTransactBegin += TransMonitor.OnTransactStart;
            aItem.EvTransactful += TransMonitor.OnTransactful;
            aItem.EvTransactEnd += TransMonitor.OnTransactEnd;
            // Each connect starts with a fresh telemetry buffer; RegUsrTlm later swaps in the one
            // its transaction returns.
            aItem.UsrTlmData = new FCUsrTlmData();
            // Logs one warning per transaction-mode event: one text for PushedInHIL, one for
            // PushedInREAL, and a timeout text for any other value.
            aItem.TransactMgr.EvTransactModeEvt += new Transactor.TransactModeEvtHandler((obj, evt)=> {
                if (evt == TransactModeEvt.PushedInHIL)
                    LogHelper.WriteLog(LogHelper.LogType.Warn, $"UAV[{aItem.Name}]：通联已接通，此时不允许执行事务");
                else if (evt == TransactModeEvt.PushedInREAL)
                    LogHelper.WriteLog(LogHelper.LogType.Warn, $"UAV[{aItem.Name}]：通联已接通，此时允许执行事务");
                else
                    LogHelper.WriteLog(LogHelper.LogType.Warn, $"UAV[{aItem.Name}]：事务超时");
            });
            // The state is set to Connecting before BeginConnect so a failure callback, which sets
            // DisConnected, lands after it.
            aItem.Property<UavOperState>("UavOperState").Value = UavOperState.Connecting;
            aItem.BeginConnect();

            return true;
        }

        /// <summary>
        /// Connect failure callback: logs an error and moves the item's UavOperState back to
        /// DisConnected.
        /// </summary>
        private static void OnConnectFail(object sender)
        {
            LogHelper.WriteLog(LogHelper.LogType.Error, $"UAV[{((UAVItem)sender).Name}]：连接失败");
            ((UAVItem)sender).Property<UavOperState>("UavOperState").Value = UavOperState.DisConnected;
        }

        /// <summary>
        /// Connect success callback; it only logs, and does not change UavOperState.
        /// </summary>
        private static void OnConnectDone(object sender)
        {
            LogHelper.WriteLog(LogHelper.LogType.Debug, $"UAV[{((UAVItem)sender).Name}]：连接成功");
        }

        /// <summary>
        /// Disconnecting an item that is not connected only logs an error; otherwise the state
        /// becomes Cancelling before BeginDisConnect starts.
        /// </summary>
        public static void DisConnect(UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            if (!aItem.IsConnected)
            {
                LogHelper.WriteLog(LogHelper.LogType.Error, "UAV连接状态发生变化");
                return;
            }
            aItem.Property<UavOperState>("UavOperState").Value = UavOperState.Cancelling;
            aItem.BeginDisConnect();
            
        }

        public static void Save2Flash(TransactBase.TransactMsgHandler handler = null, UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            var trans = aItem.NewTransactSave2Flash();
            trans.EvTransactMsg += handler;
            aItem.BeginTransact(trans);
        }

        /// <summary>
        /// Starts a transaction built from settingFile; GetSetting below has the same shape with
        /// NewTransactGetSetting.
        /// </summary>
        public static void SetSetting(string settingFile, TransactBase.TransactMsgHandler handler = null, UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            var trans = aItem.NewTransactSetSetting(settingFile);
            trans.EvTransactMsg += handler;
            aItem.BeginTransact(trans);
        }

        public static void GetSetting(string settingFile, TransactBase.TransactMsgHandler handler = null, UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            var trans = aItem.NewTransactGetSetting(settingFile);
            trans.EvTransactMsg += handler;
            aItem.BeginTransact(trans);
        }

        public static void DoCamTest(TransactBase.TransactMsgHandler handler = null, UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            var transCamTest = aItem.NewTransactCamTest();
            transCamTest.EvTransactMsg += handler;
            aItem.BeginTransact(transCamTest);
        }

        /// <summary>
        /// Return-to-launch is a GUIDE request to pos at relative altitude 0 with a radius of 500
        /// meters expressed in latitude units.
        /// </summary>
        public static bool DoRTL(AbsPos pos, TransactBase.TransactMsgHandler handler = null, UAVItem aItem = null)
        {
            InnerInit(ref aItem);

            // The cast truncates, so the radius is whole latitude units, and DoGUIDE multiplies it
            // back by METERS_PER_UNIT_LAT to get meters again.
            ushort radius = (ushort)(500 / GIS_Const.METERS_PER_UNIT_LAT);
            // Because DoGUIDE rejects a null handler, calling DoRTL with the default handler
            // returns false and sends nothing.
            return DoGUIDE(pos.Lat, pos.Lng, 0, radius, handler, aItem);
        }

        public static bool QuitGUIDE(TransactBase.TransactMsgHandler handler = null, UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            // AsType 0 here, against the 1 that DoGUIDE sets, is what this GUIDE transaction sends
            // to leave guide mode.
            aItem.UsrCmd.AsType = 0;
            var trans = aItem.NewTransactGUIDE(aItem.UsrCmd);
            trans.EvTransactMsg += handler;
            aItem.BeginTransact(trans);
            return true;
        }

        public static bool DoGUIDE(double lat, double lng, double relAlt, uint radius = 0, TransactBase.TransactMsgHandler handler = null, UAVItem aItem = null)
        {
            InnerInit(ref aItem);

            // relAlt is truncated to whole altitude units: a relAlt worth 2.5 units gives alt 2,
            // and every later altitude value is built from that 2.
            uint alt = (uint)(relAlt / GIS_Const.METERS_PER_UNIT_ALT);

            // The handler is required here; without one the method logs an error and returns false
            // before anything is sent.
            if (handler == null)
            {
                LogHelper.WriteLog(LogHelper.LogType.Error, "GUIDE 的回调未初始化");
                return false;
            }

            Console.WriteLine("{0} {1} {2} {3}", lat, lng, alt, radius);
            var usrReq = aItem.UsrCmd;
            
            if (true)
            {
                GuideReq agcReq = new GuideReq();
                agcReq.Lat = lat;
                agcReq.Lng = lng;
                // Converting alt back to meters gives a multiple of one altitude unit, so the
                // guide request carries the truncated altitude, not relAlt.
                agcReq.Alt = alt * GIS_Const.METERS_PER_UNIT_ALT;
                agcReq.Pitch = 0.0;
                agcReq.Yaw = 0;
                agcReq.Radius = radius * GIS_Const.METERS_PER_UNIT_LAT;
                // The FI guide call is skipped when App.Instance.FI is null; the transaction below
                // is still sent.
                if(App.Instance.FI!=null)
                     App.Instance.FI.PlaneDoGuide(ref agcReq);
            }

            {
                // Latitude and longitude are divided by their constants and truncated to int for
                // the command.
                usrReq.LatC = (int)(lat / GIS_Const.UNITS_PER_DEGREE_LAT);
                usrReq.LngC = (int)(lng / GIS_Const.UNITS_PER_DEGREE_LNG);
                // The command carries the altitude as ten times the truncated unit count, so alt 2
                // is sent as 20.
                usrReq.AltC = alt*10;
                usrReq.RadiusC = radius;
                // AsType 1 marks the request as an active guide, which QuitGUIDE undoes by sending
                // 0.
                usrReq.AsType = 1;
                usrReq.Speed = aItem.UsrCmd.Speed;
                 
                var trans = aItem.NewTransactGUIDE(usrReq);
 
                trans.EvTransactMsg += handler;
                aItem.BeginTransact(trans);
            }
            // True means the guide transaction was handed to BeginTransact, not that the vehicle
            // accepted it.
            return true;
        }

        /// <summary>
        /// Copies the landing latitude and longitude from pos into UsrCmd and sends them in a
        /// set-land-position transaction.
        /// </summary>
        public static void SetLandPos(AbsPos pos, TransactBase.TransactMsgHandler handler = null, UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            var usrReq = aItem.UsrCmd;
            usrReq.LandLat = pos.Lat;
            usrReq.LandLng = pos.Lng;
            var trans = aItem.NewTransactSetLandPos(usrReq);
            trans.EvTransactMsg += handler;
            aItem.BeginTransact(trans);
        }

        /// <summary>
        /// StartPattern and StopPattern take no handler, so their outcome is visible only through
        /// the item's transaction events.
        /// </summary>
        public static void StartPattern(byte ptnId, UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            var transStartPtn = aItem.NewTransactStartPtn(ptnId);
            
            aItem.BeginTransact(transStartPtn);
        }

        public static void StopPattern(byte ptnId, UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            
            var transStopPtn = aItem.NewTransactStopPtn(ptnId);
            aItem.BeginTransact(transStopPtn);
        }

        public static void UploadMission(string misFile, byte misId = 1, TransactBase.TransactMsgHandler handler = null, UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            var trans = aItem.NewTransactSetMission(misId, misFile);
            trans.EvTransactMsg += handler;
            // OnTransSetMission stays subscribed after it runs, unlike OnTransGetMission, which
            // unsubscribes itself.
            trans.EvTransactDone += OnTransSetMission;
            aItem.BeginTransact(trans);
        }

        /// <summary>
        /// Done handler for a mission upload; it reports success or failure only through the log.
        /// </summary>
        private static void OnTransSetMission(object sender)
        {
            var localTrans = (TransactSetMission)sender;
            if (localTrans.TransactSucc == false)
            {
                LogHelper.WriteLog(LogHelper.LogType.Error, $"上传任务失败，请重新上传");
            }
            else
            {
                LogHelper.WriteLog(LogHelper.LogType.Warn, $"上传任务成功");
            }
        }

        public static void DownloadMission(TransactBase.TransactMsgHandler handler = null, UAVItem aItem = null)
        {
            InnerInit(ref aItem);

            // The project log folder is created before the download so the success handler can
            // write the converted mission file there.
            if (Directory.Exists(App.Instance.GetProjectLogPath()) == false)
                Directory.CreateDirectory(App.Instance.GetProjectLogPath());

            var trans = aItem.NewTransactGetMission();
            trans.EvTransactMsg += handler;
            trans.EvTransactDone += OnTransGetMission;
            aItem.BeginTransact(trans);
            
        }

        /// <summary>
        /// Done handler for a mission download; its work runs through ApplyResource, and it
        /// unsubscribes itself first so it handles one completion only.
        /// </summary>
        private static void OnTransGetMission(object sender)
        {
            var localTrans = (TransactGetMission)sender;
            ApplyResource(() =>
            {
                localTrans.EvTransactDone -= OnTransGetMission;
                if (localTrans.TransactSucc == false)
                {
                    LogHelper.WriteLog(LogHelper.LogType.Error, $"下载任务失败，请重新下载");
                }
                else
                {
                    LogHelper.WriteLog(LogHelper.LogType.Warn, $"下载任务成功");
                    // Each successful download gets a new file named from the current time string,
                    // so earlier downloads are not overwritten unless two land in the same time
                    // string.
                    string path = Path.Combine(App.Instance.GetProjectLogPath(), String.Format("downloadMis_{0}.mFile", TimeUtils.GetNowTimeString()));
                    var inStream = localTrans.misDat.ToArray();

                    // The raw mission bytes are converted into a mav file and then loaded, so the
                    // load reads the file just written, not the raw bytes.
                    MavFileHelper helper = new MavFileHelper(() => { return App.Instance.HP.MisPointer; });
                    helper.Convert2MavFile(inStream, path);
                    App.Instance.HP.LoadMavFile(path);
                }
            });
        }

        /// <summary>
        /// Single-field form that wraps the ID in a one-element array for the overload below.
        /// </summary>
        public static bool ReadField(uint fieldId, TransactBase.TransactMsgHandler handler = null, UAVItem aItem = null)
        {
            return ReadField(new uint[] { fieldId }, handler, aItem);
        }

        public static bool ReadField(uint[] fieldId, TransactBase.TransactMsgHandler handler = null, UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            var transactReadField = aItem.NewTransactReadField(fieldId);
            transactReadField.EvTransactMsg += handler;
            aItem.BeginTransact(transactReadField);
            return true;
        }

        /// <summary>
        /// Single-field form; the ID and value arrays stay parallel, so fieldId[i] is written with
        /// fieldVal[i].
        /// </summary>
        public static bool WriteField(uint fieldId, object fieldVal, bool save2Flash = false, TransactBase.TransactMsgHandler handler = null, UAVItem aItem = null)
        {
            return WriteField(new uint[] { fieldId }, new object[] { fieldVal }, save2Flash, handler, aItem);
        }

        public static bool WriteField(uint[] fieldId, object[] fieldVal, bool save2Flash = false, TransactBase.TransactMsgHandler handler = null, UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            // With save2Flash true the transaction is asked to store the written values to flash
            // as well.
            var transactWriteField = aItem.NewTransactWriteField(fieldId, fieldVal, save2Flash);
            transactWriteField.EvTransactMsg += handler;
            aItem.BeginTransact(transactWriteField);
            return true;
        }

        /// <summary>
        /// The overloads below differ only in whether objects are given by name or as UObjBase
        /// instances.
        /// </summary>
        public static bool ReadUObj(IEnumerable<string> uobjNm, TransactBase.TransactMsgHandler handler = null, UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            var transactReadUObj = aItem.NewTransactReadUObj(uobjNm);
            transactReadUObj.EvTransactMsg += handler;
            aItem.BeginTransact(transactReadUObj);
            return true;
        }

        public static bool ReadUObj(IEnumerable<UObjBase> uobj, TransactBase.TransactMsgHandler handler = null, UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            var transactReadUObj = aItem.NewTransactReadUObj(uobj);
            transactReadUObj.EvTransactMsg += handler;
            aItem.BeginTransact(transactReadUObj);
            return true;
        }

        /// <summary>
        /// Like WriteField, save2Flash selects whether the writes are also stored to flash.
        /// </summary>
        public static bool WriteUObj(IEnumerable<UObjBase> uobj, bool save2Flash, TransactBase.TransactMsgHandler handler = null, UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            var transactWriteUObj = aItem.NewTransactWriteUObj(uobj, save2Flash);
            transactWriteUObj.EvTransactMsg += handler;
            aItem.BeginTransact(transactWriteUObj);
            return true;
        }

        /// <summary>
        /// Reads log metadata using departPosLog; ReadPosData uses the same value together with a
        /// meta entry from such a read.
        /// </summary>
        public static bool ReadPosMeta(TransactBase.TransactMsgHandler handler = null, UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            var trans = aItem.NewTransactReadLogMeta(departPosLog);
            trans.EvTransactMsg += handler;
            aItem.BeginTransact(trans);
            return true;
        }

        public static bool ReadPosData(string logPath, LogMeta meta, TransactBase.TransactMsgHandler handler = null, UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            var trans = aItem.NewTransactReadLogData(departPosLog, meta);
            trans.EvTransactMsg += handler;
            // The done handler does not check TransactSucc; it builds a file request from the
            // transaction's GPS positions and their times and writes it to logPath.
            trans.EvTransactDone += (sender) =>
            {
                #region 尝试下载
                var localTrans = (TransactGetLogData)sender;
                ApplyResource(() =>
                {
                    UavPosLogToFileReq toFileReq = new UavPosLogToFileReq()
                    {
                        Path = logPath,
                        PosGps = localTrans.GetPosDat(),
                        Refer = App.Instance.FP.VFC(),
                        PosGpsTime = localTrans.GetPosDatTime(),
                        TblFile = ConfigurationManager.PosDataTbl,                                          
                    };
                    App.Instance.Util.UavPosLogToFile(toFileReq);
                    LogHelper.WriteLog(LogHelper.LogType.Warn, $"位置数据下载完成，文件存储于: {logPath}");
                });
                #endregion
            };
            aItem.BeginTransact(trans);
            return true;
        }
        public static bool ClearPosData(TransactBase.TransactMsgHandler handler = null, UAVItem aItem = null)
        {
            return true;
        }

        /// <summary>
        /// Reads log metadata using downloadLog; ReadBinLogData pairs that value with a meta entry
        /// from such a read.
        /// </summary>
        public static bool ReadBinLogMeta(TransactBase.TransactMsgHandler handler = null, UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            var transLogMeta = aItem.NewTransactReadLogMeta(downloadLog);
            transLogMeta.EvTransactMsg += handler;
            aItem.BeginTransact(transLogMeta);
            return true;
        }

        public static bool ReadBinLogData(string logPath, LogMeta meta, TransactBase.TransactMsgHandler handler = null, UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            var transLogData = aItem.NewTransactReadLogData(downloadLog, meta);
            transLogData.EvTransactMsg += handler;
            // The done handler does not check TransactSucc; it writes the transaction's binary log
            // data to logPath using the configured BinLogTbl table.
            transLogData.EvTransactDone += (sender) =>
            {
                #region 尝试下载
                var localTrans = (TransactGetLogData)sender;
                ApplyResource(() =>
                {
                    UavBinLogToFileReq toFileReq = new UavBinLogToFileReq()
                    {
                        Path = logPath,
                        FileDescV4 = localTrans.GetBinLogDat(),
                        Refer = App.Instance.FP.VFC(),
                        TblFile = ConfigurationManager.BinLogTbl,
                    };
                    App.Instance.Util.UavBinLogToFile(toFileReq);
                    LogHelper.WriteLog(LogHelper.LogType.Warn, $"飞行数据下载完成，文件存储于: {logPath}");
                });
                #endregion
            };
            aItem.BeginTransact(transLogData);
            return true;
        }
        public static bool ClearBinLogData(TransactBase.TransactMsgHandler handler = null, UAVItem aItem = null)
        {
            return true;
        }

        public static bool SetMSCMode(TransactBase.TransactMsgHandler handler = null, UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            var trans = aItem.NewTransactSetMSCMode();
            trans.EvTransactMsg += handler;
            aItem.BeginTransact(trans);
            return true;
        }

        public static bool IsGPSFixed(UAVItem aItem = null)
        {
            return true;
        }

        /// <summary>
        /// Only clears the item's telemetry configuration; no transaction is sent.
        /// </summary>
        public static bool UnRegUsrTlm(UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            aItem.UsrTlmCfg = null;
            return true;
        }

        /// <summary>
        /// Flattens fields and groups into a set of field IDs, then registers them through the
        /// array overload.
        /// </summary>
        public static bool RegUsrTlm(List<UObjBase> uobjs, int periodHz, UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            // A HashSet keeps each field once: two groups sharing a field add it a single time
            // toward the MAX_IDS limit.
            var fieldIds = new HashSet<uint>();
            foreach (var uobj in uobjs)
            {
                if (uobj.UObjType == UObjType.FIELD)
                {
                    fieldIds.Add(uobj.UObjId);
                }
                else
                {
                    // Any non-field object must be a UObjGroup; anything else rejects the whole
                    // list with false before registering.
                    var group = uobj as UObjGroup;
                    if (group == null)
                        return false;
                    fieldIds.UnionWith(group.AllFields());
                }
            }
            // The limit is checked on distinct field IDs here and checked again in the array
            // overload.
            int maxCnt = FCUsrTlmData.MAX_IDS;
            if (fieldIds.Count > maxCnt)
                return false;
            return RegUsrTlm(fieldIds.ToArray(), periodHz,aItem);
        }

        /// <summary>
        /// A periodHz of 0 with no IDs is the unregister request, allowed even when the item is not
        /// connected; any other rate needs a connection.
        /// </summary>
        public static bool RegUsrTlm(uint[] fieldIds, int periodHz, UAVItem aItem = null)
        {
            InnerInit(ref aItem);
            int maxCnt = FCUsrTlmData.MAX_IDS;
            if (fieldIds.Length > maxCnt)
                return false;
            // A rate of 0 with field IDs is contradictory and rejected; for example periodHz 0
            // with two IDs returns false.
            if (periodHz == 0)
            {
                if (fieldIds.Length != 0)
                    return false;
            }
            else if (aItem.IsConnected == false)
            {
                return false;
            }
            // A new default configuration replaces any previous one on the item before filling, so
            // the old IDs are dropped even if filling fails.
            aItem.UsrTlmCfg = FCUsrTlmCfg.Default();
            aItem.UsrTlmCfg.Hz = (uint)periodHz;
            ResetUsrTlmCfg(aItem.UsrTlmCfg);
            foreach (uint fieldId in fieldIds)
            {
                // The first ID that cannot be resolved or does not fit stops the loop with false,
                // leaving the item's configuration partly filled and no transaction sent.
                if (SetUsrTlmCfg(aItem.UsrTlmCfg, fieldId) == false)
                    return false;
            }
            var transUsrTlm = aItem.NewTransactUsrTelem(aItem.UsrTlmCfg);
            // Each message from this transaction copies its telemetry buffer onto the item,
            // replacing the one Connect created.
            transUsrTlm.EvTransactMsg += sender => 
            {
                LogHelper.WriteLog(LogHelper.LogType.Debug, "注册遥测..." + aItem.UsrTlmCfg);
                aItem.UsrTlmData = transUsrTlm.UsrTlm;
            };
            // On failure the handler logs by mode: under PushedInREAL a rate of 0 is reported as
            // an unregister failure, any other rate as a register failure.
            transUsrTlm.EvTransactDone += sender =>
            {
                var localTrans = (TransactUsrTelem)sender;
                Action<Action> autoApply = (in_ac) => 
                {
                    in_ac();
                };
                autoApply(() => 
                {
                    if (localTrans.TransactSucc == false)
                    {
                        switch (localTrans.TransactMode)
                        {
                            case TransactModeEvt.PushedInREAL://push error
                                {
                                    if (aItem.UsrTlmCfg.Hz == 0)
                                        LogHelper.WriteLog(LogHelper.LogType.Debug, "反注册遥测失败" + aItem.UsrTlmCfg);
                                    else
                                        LogHelper.WriteLog(LogHelper.LogType.Debug, "注册遥测失败" + aItem.UsrTlmCfg);
                                    break;
                                }
                            case TransactModeEvt.PushedInHIL:
                                LogHelper.WriteLog(LogHelper.LogType.Debug, "此时不能注册遥测" + aItem.UsrTlmCfg);
                                break;
                            case TransactModeEvt.Timeout:
                                LogHelper.WriteLog(LogHelper.LogType.Debug, "注册遥测超时" + aItem.UsrTlmCfg);
                                break;
                            default :break;
                        }
                    }
                    // Runs whether or not the transaction succeeded: a rate of 0 hands the item
                    // null, otherwise the new configuration, and a rejected handover clears
                    // UsrTlmCfg.
                    if (aItem.SetUsrTlmCfg(aItem.UsrTlmCfg.Hz == 0 ? null : aItem.UsrTlmCfg) == false)
                    {
                        aItem.UsrTlmCfg = null;
                        LogHelper.WriteLog(LogHelper.LogType.Debug, "事务已完成但设置通联器失败" + aItem.UsrTlmCfg);
                    }
                });
            };
            aItem.BeginTransact(transUsrTlm);
            // The return reflects whether the item reports a transaction in progress right after
            // BeginTransact.
            if (aItem.IsTransacting() == false)
                return false;
            return true;
        }

        /// <summary>
        /// Empties the ID list and clears the name list so the configuration starts from no
        /// entries.
        /// </summary>
        private static void ResetUsrTlmCfg(FCUsrTlmCfg cfg)
        {
            cfg.uobjId.Clear();
            cfg.uobjNm = null;
        }

        /// <summary>
        /// Adds one field's ID to the configuration, plus cmdR after it when the field has a bit
        /// mask, so one field can take two slots.
        /// </summary>
        private static bool SetUsrTlmCfg(FCUsrTlmCfg cfg, uint fieldId)
        {
            // The ID is resolved through UObjBase.GetPath; an ID that resolves to nothing, or to
            // something that is not a UObjBase, fails the whole registration.
            UObjBase uObj = UObjBase.GetPath(fieldId) as UObjBase;
            if (uObj == null)
                return false;
            // Room is checked for one more entry before the field is added; the cmdR entry that a
            // bit-mask field adds is not part of this check.
            if (cfg.uobjId.Count + 1 > FCUsrTlmData.MAX_IDS)
                return false;
            cfg.uobjId.Add(uObj.UObjId);
            if (uObj.HasBitMask)
            {
                cfg.uobjId.Add(cfg.cmdR);
            }
            return true;
        }
    }
}
