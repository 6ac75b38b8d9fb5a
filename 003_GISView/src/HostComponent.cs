using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Component.Transact;
using Component.UAV;
using HostShare.Service;
using HostShare.UAV;
using Newtonsoft.Json;

namespace GISView
{
    /// <summary>
    /// Settings and log of the map panel's data pages.
    /// </summary>
    public static class HostComponent
    {
        /// <summary>
        /// Points of a track closer than this (m) to the last kept one are not exported.
        /// </summary>
        public static double DeltaDist { get; set; } = 1.0;

        /// <summary>
        /// Handlers of the pages by tag; the step messages of the transactions Send runs are raised
        /// under Status.Keys.MetaTag.
        /// </summary>
        public static EventHandlerList Properties { get; } = new EventHandlerList();

        /// <summary>
        /// Runs the transaction on the selected aircraft.
        /// </summary>
        public static void Send(TransactBase trans)
        {
            var uav = UAVAdmin.CurUav;
            if (uav == null || !uav.IsConnected)
            {
                LogErrorFormat("无人机未连接，{0}未发送。", trans.Name);
                return;
            }
            trans.AttachTo(uav);
            trans.StepMsg += OnStepMsg;
            uav.BeginTransact(trans);
        }

        private static void OnStepMsg(TransactBase trans)
        {
            var meta = trans as TransactGetLogMeta;
            if (meta != null && meta.Step == TransactGetLogMeta.StepCode.PullPosData && meta.State)
                SavePosData(meta.Pulled);
            Delegate handlers;
            lock (Properties) handlers = Properties[Status.Keys.MetaTag];
            if (handlers == null) return;
            // The pages' handlers fill their lists, so they run on the UI thread.
            var app = System.Windows.Application.Current;
            if (app == null) handlers.DynamicInvoke(trans);
            else app.Dispatcher.Invoke(() => handlers.DynamicInvoke(trans));
        }

        /// <summary>
        /// The positions of a pulled POS file, the track the station received, one JSON line each,
        /// under the file's name in the board data folder.
        /// </summary>
        private static void SavePosData(TransactGetLogData trans)
        {
            var fn = HostDataCenter.BoardPath + Str.GetFilePosPath() + trans.Meta.Name + "." + Str.GNssData;
            Directory.CreateDirectory(Path.GetDirectoryName(fn));
            File.WriteAllLines(fn, trans.GetPosDat().Select(p => JsonConvert.SerializeObject(new JsObj { LLA0 = new[] { p.Lat, p.Lng, p.Alt } })));
            LogMessageFormat("位置数据下载完成，文件存储于: {0}", fn);
        }

        public static void LogMessage(string msg, LogHelper.LogType type = LogHelper.LogType.Info) => LogHelper.WriteLog(type, msg);

        public static void LogMessageFormat(string format, params object[] args) => LogMessage(string.Format(format, args));

        public static void LogErrorFormat(string format, params object[] args) => LogMessage(string.Format(format, args), LogHelper.LogType.Error);
    }
}
