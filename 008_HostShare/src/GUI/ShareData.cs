/*
 * Gathers what the log windows read: the program folder, the main window, the current aircraft's
 * port and device changes. Every value is read live from UAVAdmin, Application and DevMonitor
 * rather than stored.
 */
using System;
using System.Windows;
using HostShare.Service;
using HostShare.UAV;

namespace HostShare.GUI
{
    /// <summary>
    /// 日志窗口共用的数据：程序目录、主窗口、当前设备，以及设备插拔通知
    /// </summary>
    public static class ShareData
    {
        public static string RunningPath => AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');

        public static VehModel PobjVehModel { get; } = new VehModel();

        public static LogDownLoadInterface MngLogDownLoadInterface { get; } = new LogDownLoadInterface();

        public class VehModel
        {
            public Window MainWin => Application.Current?.MainWindow;

            public DevInfo CurrDev { get; } = new DevInfo();
        }

        public class DevInfo
        {
            /// <summary>
            /// 当前飞机的串口名，如 "COM3"
            /// </summary>
            public string Name => UAVAdmin.CurUav?.Property<string>("CommDesc").Value?.Split(':')[0] ?? "";
        }

        public class LogDownLoadInterface
        {
            /// <summary>
            /// 设备插入或移除
            /// </summary>
            public event DevMonitor.DevHandler DevChanged
            {
                // Handlers are attached to DevMonitor's static event, so a window must remove its
                // handler or DevMonitor keeps a reference to it.
                add => DevMonitor.gDevChangedEvent += value;
                remove => DevMonitor.gDevChangedEvent -= value;
            }

            public bool CheckDevConected()
            {
                // False when no aircraft is selected.
                return UAVAdmin.CurUav?.IsConnected == true;
            }
        }
    }
}
