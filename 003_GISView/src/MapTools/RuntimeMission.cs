using System;
using System.Collections.Generic;
using System.Linq;
using Component.GIS;
using Component.Global;
using Component.Mission;
using Component.UAV;

namespace GISView.MapTools
{
    /// <summary>
    /// The mission of an aircraft's route: MakeMissions copies the aircraft's mission (slot 0,
    /// the command frames the wizard uploads) with its first waypoint at the first waypoint mark
    /// and its landing at the landing mark; UploadMissions is what goes up.
    /// </summary>
    public class RuntimeMission
    {
        private readonly UAVItem _mUav;

        public RuntimeMission(UAVItem uav)
        {
            _mUav = uav;
            USMission = new USMission(uav, this);
        }

        public PropBag Holder { get; internal set; }

        public List<FlyCmdItem> Missions { get; private set; } = new List<FlyCmdItem>();

        public PlaneMission UploadMissions { get; set; }

        public USMission USMission { get; }

        public bool NeedUploadMission { get; set; }

        /// <summary>
        /// The points (degree, m) of the mission made, or of the aircraft's before one is.
        /// </summary>
        public List<AbsPos> RoutePoints => (Missions.Count > 0 ? Missions : _mUav.Mission[0]).Where(IsPoint).Select(PosOf).ToList();

        public AbsPos LandPoint => _mUav.Mission[0].Where(c => c.Id == WpCmd.Cmds_AvaliableUplink[16]).Select(PosOf).LastOrDefault();

        public void MakeMissions()
        {
            Missions = _mUav.Mission[0].Select(c =>
            {
                var copy = new FlyCmdItem();
                copy.SetBytes(c.GetBytes());
                return copy;
            }).ToList();
            var first = Missions.FirstOrDefault(IsPoint);
            if (first != null && Holder != null)
                SetPos(first, Holder.WayPointData.Location.Lat, Holder.WayPointData.Location.Lng);
            var land = Missions.LastOrDefault(c => c.Id == WpCmd.Cmds_AvaliableUplink[16]);
            if (land != null && Holder != null)
                SetPos(land, Holder.FixedLand.Location.Lat, Holder.FixedLand.Location.Lng);
        }

        private static bool IsPoint(FlyCmdItem c) => c.Id == WpCmd.Cmds_AvaliableUplink[0] || c.Id == WpCmd.Cmds_AvaliableUplink[16];

        /// <summary>
        /// Latitude and longitude (1e-7 degree) and altitude (cm) lead the command's value.
        /// </summary>
        internal static AbsPos PosOf(FlyCmdItem c) =>
            new AbsPos(BitConverter.ToInt32(c.Value.Bytes, 4) * 1e-7, BitConverter.ToInt32(c.Value.Bytes, 0) * 1e-7, BitConverter.ToInt32(c.Value.Bytes, 8) / 100.0);

        private static void SetPos(FlyCmdItem c, double lat, double lng)
        {
            BitConverter.GetBytes((int)Math.Round(lat * 1e7)).CopyTo(c.Value.Bytes, 0);
            BitConverter.GetBytes((int)Math.Round(lng * 1e7)).CopyTo(c.Value.Bytes, 4);
        }
    }
}
