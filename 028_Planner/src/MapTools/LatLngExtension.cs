using Component.GIS;
using GMap.NET;

namespace Planner.MapTools
{
    public static class LatLngExtension
    {
        /// <summary> The position on the UTM grid of the zone given. </summary>
        public static UTMPos ToUTMPos(this PointLatLng p, int zone) => UTMPos.ToUTM(new AbsPos(p.Lng, p.Lat), zone);
    }
}
