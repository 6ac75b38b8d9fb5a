using System;

namespace Component.GIS
{
    /// <summary>
    /// Grid helpers for route building. Angles are in degrees, clockwise from grid north.
    /// </summary>
    public static class Fun
    {
        /// <summary>The point dist metres from pos toward angle, keeping pos's altitude.</summary>
        public static UTMPos GetPolarUTM(UTMPos pos, double dist, double angle)
        {
            return GetPolarUTM(pos, dist, angle, pos.Alt);
        }

        public static UTMPos GetPolarUTM(UTMPos pos, double dist, double angle, double alt)
        {
            var rad = angle * Math.PI / 180;
            return new UTMPos(pos.X + Math.Sin(rad) * dist, pos.Y + Math.Cos(rad) * dist, pos.Zone) { Alt = alt };
        }

        /// <summary>The opposite direction, 0..360.</summary>
        public static double GetOppAngle(double angle)
        {
            return ((angle + 180) % 360 + 360) % 360;
        }

        /// <summary>Straight distance in metres, altitude included, on a's grid.</summary>
        public static double GetDist(AbsPos a, AbsPos b)
        {
            var pa = a.GetUTMPos();
            var pb = UTMPos.ToUTM(b, pa.Zone);
            return Math.Sqrt((pa.X - pb.X) * (pa.X - pb.X) + (pa.Y - pb.Y) * (pa.Y - pb.Y) + (a.Alt - b.Alt) * (a.Alt - b.Alt));
        }

        /// <summary>Bearing from a to b, 0..360.</summary>
        public static double GetAngle(UTMPos a, UTMPos b)
        {
            return a.Bearing(b.Zone == a.Zone ? b : b.ToUTM(a.Zone));
        }

        public static UTMPos ConformLatLngToUTM(double lat, double lng, double alt)
        {
            return new AbsPos(lng, lat, alt).GetUTMPos();
        }

        /// <summary>
        /// Ground length of one map unit at latitude lat for a map drawn at ratio; null when the
        /// ratio is not set (0 or less).
        /// </summary>
        public static double? GetRatioFace(double lat, double ratio)
        {
            if (ratio <= 0)
                return null;
            return ratio * Math.Cos(lat * Math.PI / 180);
        }

        /// <summary>
        /// How far p lies along the way from a to b (0 at a, 1 at b) in map units of face; null
        /// without a face or when a and b coincide.
        /// </summary>
        public static double? GetRadio(AbsPos a, AbsPos b, AbsPos p, double? face)
        {
            var ab = b - a;
            var ap = p - a;
            var len2 = ab.X * ab.X + ab.Y * ab.Y;
            if (face == null || len2 == 0)
                return null;
            return (ab.X * ap.X + ab.Y * ap.Y) / len2 / face;
        }
    }
}
