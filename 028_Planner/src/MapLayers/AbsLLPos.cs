using Component.GIS;
using GMap.NET;

namespace Planner.MapLayers
{
    /// <summary>
    /// A latitude and longitude as the cutter draws them: from an AbsPos, onto the map as a
    /// PointLatLng.
    /// </summary>
    public class AbsLLPos
    {
        public AbsLLPos(double lat, double lng)
        {
            Lat = lat;
            Lng = lng;
        }

        public double Lat { get; }
        public double Lng { get; }

        public static implicit operator AbsLLPos(AbsPos p) => new AbsLLPos(p.Lat, p.Lng);

        public static implicit operator PointLatLng(AbsLLPos p) => new PointLatLng(p.Lat, p.Lng);
    }
}
