using Component.UAV;

namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Command channel to the calibration board behind the aircraft's link: its packets travel as
    /// pass-through data (MESSAGE.DATA_AP) on Channel. Status is the outcome of the last packet
    /// (Success until one fails); TransactEnd is raised when each packet has ended.
    /// </summary>
    public static class Cmd
    {
        public const byte Channel = 0x0C;

        /// <summary>
        /// The aircraft the board is reached through; set by the window that shows the board.
        /// </summary>
        public static UAVItem Uav { get; set; }

        public static bool Enable => Uav?.IsConnected == true;

        public static Status Status { get; private set; } = Status.Success;

        public static event TransactBase.TransactMsgHandler TransactEnd;

        public static void Trans(UsrPkg pkg)
        {
            pkg.DoneMsg += t =>
            {
                Status = t.CurStatus;
                TransactEnd?.Invoke(t);
            };
            pkg.AttachUav.BeginTransact(pkg);
        }
    }
}
