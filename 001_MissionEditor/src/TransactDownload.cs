using Component.Transact;
using HostShare.UAV;

namespace MissionEditor
{
    /// <summary>
    /// Downloads the mission of the selected aircraft (Component.Transact's GetMission).
    /// </summary>
    public class TransactDownload : TransactGetMission
    {
        public TransactDownload() : base(UAVAdmin.CurUav)
        {
        }
    }
}
