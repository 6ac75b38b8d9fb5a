using System;
using System.Runtime.Serialization;
using Component;
using Component.Share;

namespace Component.GIS
{
    /// <summary>
    /// Serializable position; longitude comes first in every constructor.
    /// </summary>
    [DataContract()]
    public class AbsPos
    {
        [DataMember()]
        public double Lng { get; set; }
        [DataMember()]
        public double Lat { get; set; }
        [DataMember()]
        public double Alt { get; set; }
        [DataMember()]
        public object Tag { get; set; }

        public AbsPos(double lng, double lat, double alt)
        {
            Lng = lng;
            Lat = lat;
            Alt = alt;
        }
        public AbsPos(double lng, double lat)
        {
            Lng = lng;
            Lat = lat;
            Alt = 0;
        }
        public AbsPos(string strLng,string strLat)
        {
            Lng = GeoUtil.FromDegreeTo(strLng);
            Lat = GeoUtil.FromDegreeTo(strLat);
            Alt = 0;
        }
        /// <summary>
        /// Expects "lng,lat" or "lng,lat,alt". With fewer than two fields every coordinate stays
        /// zero, and fields after the third are ignored.
        /// </summary>
        public AbsPos(string strLLA)
        {
            var ss = strLLA.Split(new char[] { ',' });
            if(ss.Length>=2)
            {
                Lng = ss[0].ToDouble();
                Lat = ss[1].ToDouble();
                if (ss.Length > 2)
                    Alt = ss[2].ToDouble();
            }
        }
        public AbsPos()
        {
            Lng = Lat = Alt = 0;
        }
        public static bool IsNullOrEmpty(AbsPos pos)
        {
            // == is not overloaded here, so only the shared Zero instance matches, not another
            // position whose coordinates are all zero.
            return pos == null || pos == Zero;
        }

        public static readonly AbsPos Zero = new AbsPos();
        public bool IsZero
        {
            get
            {
                return Lng == 0 && Lat == 0;
            }
        }
        public bool IsValid
        {
            get
            {
                return GeneralHandle.MyValidCoord(Lat) && GeneralHandle.MyValidCoord(Lng);
            }
        }
        public override string ToString()
        {
            // Text puts latitude before longitude, the reverse of constructor order.
            return GeoUtil.ToDegree(Lat, GeoUtil.AbsPosFormat.DecimalDegrees, false)
                + "," +
                GeoUtil.ToDegree(Lng, GeoUtil.AbsPosFormat.DecimalDegrees, true);
        }
        public string ToString(GeoUtil.AbsPosFormat fmt,string split)
        {
            return GeoUtil.ToDegree(Lat, fmt, false) + split +
                GeoUtil.ToDegree(Lng, fmt, true);
        }
        /// <summary>
        /// Alt and Tag are ignored, so positions differing only in altitude are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            AbsPos other = obj as AbsPos;
            return other != null && Lat == other.Lat && Lng == other.Lng;
        }
        public override int GetHashCode()
        {
            // Truncated sum of the coordinates, so equal positions share a hash; e.g. lng 116.4,
            // lat 39.9 gives 156.
            return (int)(Lng + Lat);
        }
        public double GetLat() => Lat;
        public double GetLng() => Lng;
        public double GetAlt() => Alt;
        public void SetAlt(double alt) => Alt = alt;
        /// <summary>
        /// Grid position in this position's own UTM zone, altitude kept.
        /// </summary>
        public UTMPos GetUTMPos() => Mgrs.FromPos(this);
        public AbsPos GetLatLngPos() => new AbsPos(Lng, Lat, Alt);
        public AbsPos GetLatLngAlt(bool withAlt) => new AbsPos(Lng, Lat, withAlt ? Alt : 0);
        /// <summary>
        /// This very instance, for callers that keep and compare positions by reference.
        /// </summary>
        public AbsPos Ref() => this;
        /// <summary>
        /// The same point on the ground (altitude 0).
        /// </summary>
        public AbsPos SurfacePos => new AbsPos(Lng, Lat, 0);
        /// <summary>
        /// Heading in degrees that a route builder stored in Tag; 0 when Tag holds none.
        /// </summary>
        public double GetAngle() => Tag is double angle ? angle : 0;
        /// <summary>
        /// Longitude under its other name.
        /// </summary>
        public double Lon { get => Lng; set => Lng = value; }
        /// <summary>
        /// The heading kept in Tag (see GetAngle).
        /// </summary>
        public double Yaw { get => GetAngle(); set => Tag = value; }
        /// <summary>
        /// Squared distance in degrees, for ordering nearby positions.
        /// </summary>
        public double DistSQR(AbsPos pos) => (Lng - pos.Lng) * (Lng - pos.Lng) + (Lat - pos.Lat) * (Lat - pos.Lat);
        public double Dist(AbsPos pos) => Math.Sqrt(DistSQR(pos));
        /// <summary>
        /// Offset from b to a in metres (X east, Y north, Z up) on b's UTM grid.
        /// </summary>
        public static RelPos operator -(AbsPos a, AbsPos b)
        {
            var pb = b.GetUTMPos();
            var pa = UTMPos.ToUTM(a, pb.Zone);
            return new RelPos(pa.X - pb.X, pa.Y - pb.Y, a.Alt - b.Alt);
        }
        /// <summary>
        /// Moves p by v in metres, v taken with X east, Y up and Z north.
        /// </summary>
        public static AbsPos operator +(AbsPos p, Vector3D v)
        {
            var u = p.GetUTMPos();
            return new UTMPos(u.X + v.X, u.Y + v.Z, u.Zone).ToAbsPos(p.Alt + v.Y);
        }
    }
}
