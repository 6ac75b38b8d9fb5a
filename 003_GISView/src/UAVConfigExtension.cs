using GISView.MapTools;
using HostShare;
using HostShare.UAV;

namespace GISView
{
    public static class UAVConfigExtension
    {
        extension(UAVConfig cfg)
        {
            /// <summary>
            /// The altitude (m) of the first waypoint of the aircraft's route; 0 for an aircraft not
            /// in the fleet.
            /// </summary>
            public double StartWPAlt => UAVAdmin.Find(cfg.Name)?.PropBag.WayPointData.UAVAlt ?? 0;
        }
    }
}
