using Component.Mission.IO;
using Component.Transact;
using HostShare.UAV;

namespace MissionEditor
{
    /// <summary>
    /// Uploads the mission's frames to the selected aircraft (Component.Transact's SetMission).
    /// </summary>
    public class TransactUpload : TransactSetMission
    {
        public TransactUpload(FlyMission mission) : base(UAVAdmin.CurUav, mission.SaveFile())
        {
        }
    }
}
