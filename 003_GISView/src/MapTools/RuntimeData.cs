using Component.UAV;

namespace GISView.MapTools
{
    /// <summary>
    /// An aircraft of the fleet as the map tools work on it: its route marks and mission
    /// (PropBag) and the transaction that uploads its mission.
    /// </summary>
    public class RuntimeData
    {
        public RuntimeData(UAVItem uav)
        {
            UAV = uav;
        }

        public UAVItem UAV { get; }

        public PropBag PropBag => UAV.PropBag;

        public MarkItem WayPointData => PropBag.WayPointData;

        public ClientTransact GetTransactItem() => PropBag.Transact;
    }
}
