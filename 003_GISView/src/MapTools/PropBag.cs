using System.Linq;
using Component.UAV;
using GMap.NET;

namespace GISView.MapTools
{
    /// <summary>
    /// An aircraft's route on the map: the mark of its first waypoint (WayPointData) and of its
    /// landing point (FixedLand), placed where its mission has them (where the aircraft is while
    /// it has no mission), the mission built from them and the transaction that uploads it.
    /// </summary>
    public class PropBag
    {
        public PropBag(UAVItem uav)
        {
            Uav = uav;
            RuntimeMission = new RuntimeMission(uav);
            var points = RuntimeMission.RoutePoints;
            var first = points.FirstOrDefault() ?? uav.UAVSts.LocPos;
            var land = RuntimeMission.LandPoint ?? first;
            WayPointData = new MarkItem(uav, new PointLatLng(first.Lat, first.Lng), $"{uav.Name}起飞点") { UAVAlt = first.Alt };
            FixedLand = new MarkItem(uav, new PointLatLng(land.Lat, land.Lng), $"{uav.Name}降落点", true) { UAVAlt = land.Alt };
            RuntimeMission.Holder = this;
            Transact = new ClientTransact(uav);
        }

        public UAVItem Uav { get; }

        public MarkItem WayPointData { get; }

        public MarkItem FixedLand { get; }

        public RuntimeMission RuntimeMission { get; }

        public ClientTransact Transact { get; }

        /// <summary>
        /// Whether the mark is one of this route's.
        /// </summary>
        public bool IsHitMark(MarkItem mark) => mark == WayPointData || mark == FixedLand;
    }
}
