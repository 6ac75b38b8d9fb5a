using HostShare.UAV;

namespace GISView
{
    /// <summary>
    /// What the map panel starts on the aircraft.
    /// </summary>
    public class GisTask
    {
        /// <summary>
        /// Connects the selected aircraft over its link.
        /// </summary>
        public void DoConnectSiko() => UAVAdmin.CurUav?.BeginConnect();
    }
}
