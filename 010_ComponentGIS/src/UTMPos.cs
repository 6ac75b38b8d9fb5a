/*
 * Holds a point on the UTM grid as easting and northing in metres plus a signed zone, and converts
 * between it and WGS84 longitude/latitude through ProjNet transforms. A positive zone is northern
 * and a negative zone southern; each conversion builds a fresh transform for that zone. Distance,
 * bearing, the deltas and the operators work on the plain grid numbers and never look at the zone.
 * Equality and hashing use easting, northing and zone, while altitude only rides along.
 */
using Component.Share;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Component.GIS
{
   [Serializable]
    public partial struct UTMPos
    {
        [DataMember]
        public double Easting;
        [DataMember]
        public double Northing;
        [DataMember]
        public int Zone;
        /// <summary>
        /// Altitude (m). Carried through the lat/lng conversions; Equals ignores it.
        /// </summary>
        [DataMember]
        public double Alt;
        /// <summary>
        /// Never assigned after the static constructor, so it equals default(UTMPos): zone 0 with
        /// altitude 0.
        /// </summary>
        public static readonly UTMPos Zero;
        static readonly CoordinateTransformationFactory Factory;
        static readonly GeographicCoordinateSystem Wgs84;
        /// <summary>
        /// Factory and Wgs84 must be set before ToUtmTransform runs; building Zero first is
        /// harmless because the plain constructor uses neither.
        /// </summary>
        static UTMPos()
        {
            Zero = new UTMPos(0, 0, 0);
            Factory = new CoordinateTransformationFactory();
            Wgs84 = CreateWgs84System();
        }
        /// <summary>
        /// The chained this() zeroes every field first, so Alt starts at 0 on all paths through
        /// this constructor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UTMPos(double x, double y, int zone) : this()
        {
            Easting = x;
            Northing = y;
            Zone = zone;
        }
        /// <summary>
        /// A grid point or vector without a zone (Zone 0), as the line geometry builds them.
        /// </summary>
        public UTMPos(double x, double y) : this(x, y, 0)
        {
        }
        /// <summary>
        /// Chains to the three-value constructor, so the copy gets altitude 0, not pos.Alt.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UTMPos(UTMPos pos) : this(pos.Easting, pos.Northing, pos.Zone)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UTMPos(UTMPos pos, double offsetX, double offsetY) : this(pos.Easting + offsetX, pos.Northing + offsetY, pos.Zone)
        {
        }
        /// <summary>
        /// Each implicit conversion runs a full inverse projection through ToLLA.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static implicit operator AbsPos(UTMPos a)
        {
            return a.ToLLA();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetZone(AbsPos pos)
        {
            // 6-degree zones 1..60 from 180°W; negative south of the equator.
            int zone = (int)Math.Floor((pos.Lng + 180) / 6) % 60 + 1;
            // Example: longitude 10, latitude -5 gives floor(190/6)=31, plus 1 is 32, returned as
            // -32. Longitude 180 gives 60 % 60 = 0, so zone 1.
            return pos.Lat < 0 ? -zone : zone;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UTMPos ToUTM(AbsPos pos, int zone)
        {
            // The array is longitude first because the geographic system's x axis is longitude.
            var xy = ToUtmTransform(zone).Transform(new[] { pos.Lng, pos.Lat });
            return new UTMPos(xy[0], xy[1], zone) { Alt = pos.Alt };
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<UTMPos> ToUTM(List<AbsPos> list, int zone)
        {
            // Projects the whole list with one transform; the results carry altitude 0 because
            // ToList does not copy p.Alt.
            return ToList(ToUtmTransform(zone).TransformList(list.Select(p => new[] { p.Lng, p.Lat }).ToList()).ToList(), zone);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AbsPos ToLLA()
        {
            // Inverts the same zone transform; the returned array holds longitude then latitude,
            // passed on in that order with this point's altitude.
            var ll = ToUtmTransform(Zone).Inverse().Transform(new[] { Easting, Northing });
            return new AbsPos(ll[0], ll[1], Alt);
        }
        /// <summary>
        /// WGS84 longitude/latitude to the UTM grid of zone (|zone|, northern when positive).
        /// </summary>
        private static MathTransform ToUtmTransform(int zone)
        {
            // Math.Abs picks the zone number and the sign picks the hemisphere.
            var utm = ProjectedCoordinateSystem.WGS84_UTM(Math.Abs(zone), zone > 0);
            // Nothing is cached, so every call builds a new coordinate transformation.
            return Factory.CreateFromCoordinateSystems(Wgs84, utm).MathTransform;
        }
        private static GeographicCoordinateSystem CreateWgs84System()
        {
            return GeographicCoordinateSystem.WGS84;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<UTMPos> ToList(List<double[]> input, int zone)
        {
            return input.Select(xy => new UTMPos(xy[0], xy[1], zone)).ToList();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double Distance(UTMPos b)
        {
            // Straight-line grid distance, e.g. (0,0) to (3,4) is 5 m; points in different zones
            // are compared as if on one grid.
            return Math.Sqrt(DeltaX(b, this) * DeltaX(b, this) + DeltaY(b, this) * DeltaY(b, this));
        }
        /// <summary>
        /// Grid bearing from this point to b in degrees, clockwise from grid north, 0..360.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double Bearing(UTMPos b)
        {
            // Atan2(dx, dy) measures from north towards east: due east gives 90, south 180, and
            // west gives -90, which +360 then % 360 turns into 270.
            return (Math.Atan2(DeltaX(b, this), DeltaY(b, this)) * 180 / Math.PI + 360) % 360;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            return obj is UTMPos other && Equals(other);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // Uses the same three fields as Equals, so equal values hash alike; Alt is left out of
            // both.
            return Easting.GetHashCode() ^ Northing.GetHashCode() ^ Zone;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(UTMPos other)
        {
            // Exact double comparison, so values that differ only by rounding are unequal.
            return Easting == other.Easting && Northing == other.Northing && Zone == other.Zone;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator ==(UTMPos left, UTMPos right)
        {
            return left.Equals(right);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator !=(UTMPos left, UTMPos right)
        {
            return !left.Equals(right);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Invariant culture keeps a dot as the decimal point; at most three decimals, e.g. "33
            // 500000.5 4649776.224".
            return string.Format(CultureInfo.InvariantCulture, "{0} {1:0.###} {2:0.###}", Zone, Easting, Northing);
        }
        /// <summary>
        /// Ignores zone and altitude.
        /// </summary>
        public bool IsZero
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Easting == 0 && Northing == 0; }
        }
        /// <summary> Easting (m). </summary>
        public double X { get => Easting; set => Easting = value; }
        /// <summary> Northing (m). </summary>
        public double Y { get => Northing; set => Northing = value; }
        /// <summary> a.X - b.X </summary>
        public static double DeltaX(UTMPos a, UTMPos b) => a.X - b.X;
        /// <summary> a.Y - b.Y </summary>
        public static double DeltaY(UTMPos a, UTMPos b) => a.Y - b.Y;
        /// <summary> X of pos moved by dx. </summary>
        public static double CalX(UTMPos pos, double dx) => pos.X + dx;
        /// <summary> Y of pos moved by dy. </summary>
        public static double CalY(UTMPos pos, double dy) => pos.Y + dy;
        public double x => X;
        public double y => Y;
        public void SetAlt(double alt) => Alt = alt;
        public double GetAlt() => Alt;
        /// <summary>
        /// Same as ToLLA, keeping this point's altitude.
        /// </summary>
        public AbsPos GetLatLngPos() => ToLLA();
        /// <summary>
        /// Projects first, then replaces the altitude with the given one.
        /// </summary>
        public AbsPos ToAbsPos(double alt)
        {
            var pos = ToLLA();
            pos.Alt = alt;
            return pos;
        }
        /// <summary> The same point on the grid of another zone. </summary>
        public UTMPos ToUTM(int zone) => ToUTM(ToLLA(), zone);
        /// <summary> Whole metres, rounded down. </summary>
        public UTMPos Floor() => new UTMPos(Math.Floor(Easting), Math.Floor(Northing), Zone) { Alt = Alt };
        /// <summary>
        /// Vector addition: zone and altitude come from a, and b's zone is ignored.
        /// </summary>
        public static UTMPos operator +(UTMPos a, UTMPos b) => new UTMPos(a.Easting + b.Easting, a.Northing + b.Northing, a.Zone) { Alt = a.Alt };
        /// <summary>
        /// The offset constructor drops altitude, so the initializer puts a.Alt back.
        /// </summary>
        public static UTMPos operator +(UTMPos a, (int x, int y) d) => new UTMPos(a, d.x, d.y) { Alt = a.Alt };
        /// <summary>
        /// Scales both grid values by k, keeping zone and altitude.
        /// </summary>
        public static UTMPos operator *(UTMPos a, double k) => new UTMPos(a.Easting * k, a.Northing * k, a.Zone) { Alt = a.Alt };
    }
}
