// Stand-in for GMap.NET.Core (GMap.NET.RectLatLng): a lat/lng box given by its top-left
// (north-west) corner and its size in degrees.
using System;

namespace GMap.NET
{
    public struct RectLatLng : IComparable<RectLatLng>
    {
        public RectLatLng(double lat, double lng, double widthLng, double heightLat)
        {
            Lat = lat;
            Lng = lng;
            WidthLng = widthLng;
            HeightLat = heightLat;
        }

        /// <summary>Left and right are longitudes, top and bottom latitudes (top is the northern edge).</summary>
        public static RectLatLng FromLTRB(double leftLng, double topLat, double rightLng, double bottomLat) =>
            new RectLatLng(topLat, leftLng, rightLng - leftLng, topLat - bottomLat);

        /// <summary>Latitude of the top (northern) edge.</summary>
        public double Lat { get; }

        /// <summary>Longitude of the left (western) edge.</summary>
        public double Lng { get; }

        public double WidthLng { get; }

        public double HeightLat { get; }

        public PointLatLng LocationMiddle => new PointLatLng(Lat - HeightLat / 2, Lng + WidthLng / 2);

        /// <summary>Orders by the top-left corner: latitude first, then longitude.</summary>
        public int CompareTo(RectLatLng other)
        {
            int c = Lat.CompareTo(other.Lat);
            return c != 0 ? c : Lng.CompareTo(other.Lng);
        }
    }
}
