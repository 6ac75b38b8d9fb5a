using Component.UAV;

namespace GISView.MapTools
{
    /// <summary>
    /// Whether the aircraft's mission task is ready to go up (HasCommand): Init clears it,
    /// PrepareMAVTask sets it from the mission made, SyncHasCommand from the aircraft's mission.
    /// </summary>
    public class USMission
    {
        private readonly UAVItem _mUav;
        private readonly RuntimeMission _mMission;

        public USMission(UAVItem uav, RuntimeMission mission)
        {
            _mUav = uav;
            _mMission = mission;
        }

        public bool SupportSeniorMission { get; set; }

        public bool HasCommand { get; private set; }

        public void Init() => HasCommand = false;

        public void PrepareMAVTask() => HasCommand = _mMission.UploadMissions?.MissionCount > 0;

        public void SyncHasCommand() => HasCommand = _mUav.Mission[0].Count > 0;
    }
}
