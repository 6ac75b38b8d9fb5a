// Stand-in for GMap.NET.Core (GMap.NET.PointLatLng): a geographic point in degrees.
using System.Globalization;

namespace GMap.NET
{
    public struct PointLatLng
    {
        private readonly double lat;
        private readonly double lng;
        private readonly bool notEmpty;

        public PointLatLng(double lat, double lng)
        {
            this.lat = lat;
            this.lng = lng;
            notEmpty = true;
        }

        /// <summary>True for a default point that was never given a coordinate (what List.Find returns on no match).</summary>
        public bool IsEmpty => !notEmpty;

        public double Lat => lat;

        public double Lng => lng;

        /// <summary>Points are equal when their coordinates are.</summary>
        public static bool operator ==(PointLatLng left, PointLatLng right) => left.lat == right.lat && left.lng == right.lng;

        public static bool operator !=(PointLatLng left, PointLatLng right) => !(left == right);

        public override bool Equals(object obj) => obj is PointLatLng other && this == other;

        public override int GetHashCode() => lat.GetHashCode() ^ (lng.GetHashCode() * 397);

        public override string ToString() => string.Format(CultureInfo.CurrentCulture, "{{Lat={0}, Lng={1}}}", lat, lng);
    }
}
