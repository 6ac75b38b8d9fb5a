// Stand-in for GMap.NET.Core (GMap.NET.Projections.MercatorProjection): spherical (web) Mercator
// on 256-pixel tiles, and great-circle distance.
using System;

namespace GMap.NET.Projections
{
    public class MercatorProjection
    {
        public static readonly MercatorProjection Instance = new MercatorProjection();

        private const double TileSize = 256;
        private const double MaxLatitude = 85.05112878;
        /// <summary>Earth's equatorial radius in kilometres (WGS 84).</summary>
        private const double EarthRadiusKm = 6378.137;

        /// <summary>Size of the whole world in pixels at a zoom level (which may be fractional).</summary>
        public double GetMapSize(double zoom) => TileSize * Math.Pow(2, zoom);

        /// <summary>Lat/lng to world pixels at a zoom level; x grows east, y grows south.</summary>
        public void FromLatLngToPixel(PointLatLng p, double zoom, out double x, out double y)
        {
            double size = GetMapSize(zoom);
            double lat = Math.Max(-MaxLatitude, Math.Min(MaxLatitude, p.Lat));
            double sinLat = Math.Sin(lat * Math.PI / 180);
            x = (p.Lng + 180) / 360 * size;
            y = (0.5 - Math.Log((1 + sinLat) / (1 - sinLat)) / (4 * Math.PI)) * size;
        }

        /// <summary>World pixels at a zoom level back to lat/lng.</summary>
        public PointLatLng FromPixelToLatLng(double x, double y, double zoom)
        {
            double size = GetMapSize(zoom);
            double lng = x / size * 360 - 180;
            double n = Math.PI * (1 - 2 * y / size);
            double lat = 180 / Math.PI * Math.Atan(Math.Sinh(n));
            return new PointLatLng(lat, lng);
        }

        /// <summary>Great-circle (haversine) distance between two points, in kilometres.</summary>
        public double GetDistance(PointLatLng p1, PointLatLng p2)
        {
            double lat1 = p1.Lat * Math.PI / 180;
            double lat2 = p2.Lat * Math.PI / 180;
            double dLat = lat2 - lat1;
            double dLng = (p2.Lng - p1.Lng) * Math.PI / 180;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                       Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return EarthRadiusKm * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }
    }
}
