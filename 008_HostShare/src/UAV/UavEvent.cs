using Component.TPLinkNS;

namespace HostShare.UAV
{
    /// <summary>
    /// Fleet events that concern a link rather than one drone.
    /// </summary>
    public static class UavEvent
    {
        public delegate void ConnectionListHandler(TPLink link);

        /// <summary>
        /// Raised with the link when a drone on it has connected, so the drones of that link
        /// changed.
        /// </summary>
        public static event ConnectionListHandler FireConnectionListChanged;

        internal static void OnConnectionListChanged(TPLink link)
        {
            FireConnectionListChanged?.Invoke(link);
        }
    }
}
