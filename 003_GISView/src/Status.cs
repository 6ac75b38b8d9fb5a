using HostShare.UAV;

namespace GISView
{
    /// <summary>
    /// What the map panel knows of the link: the selected aircraft, through which its commands go.
    /// </summary>
    public class Status
    {
        private static readonly Status _mInstance = new Status();

        public static Status Instance() => _mInstance;

        public static class Keys
        {
            /// <summary>
            /// Tag of the handlers that get the messages of the log transactions.
            /// </summary>
            public const string MetaTag = "MetaTag";
        }

        /// <summary>
        /// Gives the transaction the selected aircraft; false when none is selected or it is not
        /// connected.
        /// </summary>
        public bool GetViaAgent(SecondsWaitTrans trans)
        {
            var uav = UAVAdmin.CurUav;
            if (uav == null || !uav.IsConnected)
                return false;
            trans.Uav = uav;
            return true;
        }
    }
}
