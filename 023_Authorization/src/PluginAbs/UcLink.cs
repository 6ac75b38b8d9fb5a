using HostShare.UAV;

namespace PluginAbs
{
    /// <summary>
    /// The link the tool works on: the host's current aircraft, and what is known of its devices.
    /// </summary>
    public class UcLink
    {
        public static UcLink Singleton { get; } = new UcLink();

        public Component.UAV.UAV Uav => UAVAdmin.CurUav as Component.UAV.UAV;

        public acState CurState { get; private set; } = new acState();

        public bool IsConnected => Uav?.IsConnected == true;

        public string DevName => Uav?.Name;

        /// <summary>
        /// Starts anew on a new link: nothing is known of its devices yet.
        /// </summary>
        public void InitProc()
        {
            CurState = new acState();
        }
    }
}
