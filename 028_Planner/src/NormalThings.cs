using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows;
using Component.Survey;
using Newtonsoft.Json;
using Planner;
using ToastNotifications;
using ToastNotifications.Core;
using ToastNotifications.Lifetime;
using ToastNotifications.Position;

namespace Component.Share
{
    /// <summary>
    /// The services the planner's UAV selector runs on. It needs the survey settings and the
    /// toast windows, which Component.Share's own assembly has neither of, so it is the
    /// planner's. Its work-order program half is a stand-in in stubs/WorkOrderHost.
    /// </summary>
    public static partial class NormalThings
    {
        public static partial class UavManager
        {
            /// <summary>
            /// The aircraft of the planner's UAV table: id, name, airframe and speed.
            /// </summary>
            public static DataTable GetAllUavInfo() => Sql.Query("select Uav as UAVID, Name, Type as UAVTYPE, Speed from UAV order by Uav");
        }

        /// <summary>
        /// Transactions of the planner's database (the file DBHelper opens).
        /// </summary>
        public static class TransactManager
        {
            public static void BeginTransaction() => DBHelper.ExecNonQuery("begin");

            public static void CommitTransaction() => DBHelper.ExecNonQuery("commit");

            public static void RollbackTransaction() => DBHelper.ExecNonQuery("rollback");
        }

        /// <summary>
        /// Messages at the bottom right of the main window, 5 s each, at most 5 at once.
        /// </summary>
        public static class Toast
        {
            private static Notifier _mNotifier;

            /// <summary>
            /// onClick: run when the message is clicked (the stand-in notifier has no clicks).
            /// </summary>
            public static void ShowMessage(NotificationBase message, Action<NotificationBase> onClick = null)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _mNotifier = _mNotifier ?? new Notifier(cfg =>
                    {
                        cfg.PositionProvider = new WindowPositionProvider(Application.Current.MainWindow, Corner.BottomRight, 0, 28);
                        cfg.LifetimeSupervisor = new TimeAndCountBasedLifetimeSupervisor(TimeSpan.FromSeconds(5),
                            MaximumNotificationCount.FromCount(5));
                    });
                    _mNotifier.Notify(() => message);
                });
            }
        }

        public static class GwLog
        {
            /// <summary>
            /// Opens the folder of the log files (Logs beside the program).
            /// </summary>
            public static void ShowLog(object filter) => Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs"));
        }

        /// <summary>
        /// The power switch of the aircraft's battery, once a plan has set one up.
        /// </summary>
        public static BatteryControlHelper BatteryControl { get; set; }

        /// <summary>
        /// This planner's user, the machine it runs on, and the survey job the host asked for.
        /// </summary>
        public static string ClientId => DsFile.UserGuid;
        public static string HostId => Environment.MachineName;
        public static string RequireId => StartArgs.Current.Survey;

        public static string SerializeComponent(object component) => JsonConvert.SerializeObject(component);
    }
}
