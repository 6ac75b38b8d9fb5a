namespace HostShare.UAV
{
    using Component.UAV;
    using HostShare.GUI;
    using System;

    /// <summary>
    /// What every command of UAVUtil starts from: the drone it runs on, the names of the log
    /// transactions, and running the done handlers one at a time on the App services.
    /// </summary>
    public static partial class UAVUtil
    {
        /// <summary>
        /// Names of the log transactions: the position (POS) log and the flight log.
        /// </summary>
        private const string departPosLog = "位置数据";
        private const string downloadLog = "飞行数据";

        /// <summary>
        /// Holds the monitor, made on first use: the window type is loaded only by the commands
        /// that show or attach it.
        /// </summary>
        private static class TransMonitorHolder
        {
            internal static readonly WinTransMonitor Monitor = new WinTransMonitor();
        }

        /// <summary>
        /// A command given no drone runs on the current one.
        /// </summary>
        private static void InnerInit(ref UAVItem aItem)
        {
            if (aItem == null)
                aItem = UAVAdmin.CurUav;
        }

        /// <summary>
        /// Runs the action while it holds the App services (project folder, mission host, log
        /// writer), one action at a time.
        /// </summary>
        private static void ApplyResource(Action action)
        {
            lock (App.Instance)
                action();
        }
    }
}
