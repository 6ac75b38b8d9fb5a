using Component.GIS;
using GMap.NET;
using HostShare.UAV;

namespace GISView
{
    public static class PointLatLngExtension
    {
        /// <summary>
        /// Distance (m) of the point from the selected aircraft; 0 without one.
        /// </summary>
        public static double DistanceTo(this PointLatLng point)
        {
            var uav = UAVAdmin.CurUav;
            return uav == null ? 0 : Fun.GetDist(uav.UAVSts.LocPos, new AbsPos(point.Lng, point.Lat));
        }
    }
}
