using HostShare.UAV;

namespace Replayer
{
    /// <summary>
    /// The replayer's hold on the host's current aircraft.
    /// </summary>
    public static class Main
    {
        /// <summary>
        /// Ends the replay, so the host shows the aircraft's link again.
        /// </summary>
        public static void Uninit()
        {
            var replay = UAVAdmin.CurUav?.Property<bool>("Replay");
            if (replay != null && replay.Value) replay.Value = false;
        }
    }
}
