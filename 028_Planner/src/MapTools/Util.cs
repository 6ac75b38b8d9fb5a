using System;
using GMap.NET;

namespace Planner.MapTools
{
    /// <summary> Distance and direction between map points, and their text for the map's label. </summary>
    public static class Util
    {
        /// <summary> Great-circle distance (m). </summary>
        public static double GetDistance(PointLatLng a, PointLatLng b) =>
            GMap.NET.Projections.MercatorProjection.Instance.GetDistance(a, b) * 1000;

        /// <summary> Bearing from a to b (degrees clockwise from north, 0..360). </summary>
        public static double GetAngle(PointLatLng a, PointLatLng b)
        {
            double lat1 = a.Lat * Math.PI / 180, lat2 = b.Lat * Math.PI / 180, dLng = (b.Lng - a.Lng) * Math.PI / 180;
            double y = Math.Sin(dLng) * Math.Cos(lat2);
            double x = Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(dLng);
            return (Math.Atan2(y, x) * 180 / Math.PI + 360) % 360;
        }

        public static string GetDistanceDescription(double metres) => metres < 1000 ? $"{metres:F1} m" : $"{metres / 1000:F3} km";

        public static string GetDepPitchDescription(double degrees) => $"{degrees:F1}°";

        public static string GetAZIDescription(double degrees) => $"{degrees:F1}°";
    }
}
