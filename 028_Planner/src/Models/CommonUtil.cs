using GMap.NET;

namespace Planner.Models
{
    public static class CommonUtil
    {
        /// <summary> Metres from a to b along latitude and along longitude (each at least 1 mm). </summary>
        public static RateLatLng CalcLength(PointLatLng a, PointLatLng b)
        {
            var projection = GMap.NET.Projections.MercatorProjection.Instance;
            return new RateLatLng
            {
                latRate = System.Math.Max(0.001, projection.GetDistance(a, new PointLatLng(b.Lat, a.Lng)) * 1000),
                lngRate = System.Math.Max(0.001, projection.GetDistance(a, new PointLatLng(a.Lat, b.Lng)) * 1000),
            };
        }
    }
}
