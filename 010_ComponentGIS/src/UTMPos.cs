using Component.Share;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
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
        public static readonly UTMPos Zero;
        /// <summary>
        /// Shared by every conversion and created once for the process.
        /// </summary>
        static readonly CoordinateTransformationFactory Factory;
        static readonly GeographicCoordinateSystem Wgs84;
        /// <summary>
        /// The explicit static constructor runs once, before the first static access or instance
        /// creation. Zero is built before Factory and Wgs84 are set, so the constructors must not
        /// use either.
        /// </summary>
        static UTMPos()
        {
            Zero = new UTMPos(0, 0, 0);
            Factory = new CoordinateTransformationFactory();
            Wgs84 = CreateWgs84System();
        }
        /// <summary>
        /// The this() call zeroes every field before the body runs, so any field the body leaves
        /// unset reads as 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UTMPos(double x, double y, int zone) : this()
        {

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UTMPos(UTMPos pos) : this()
        {

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UTMPos(UTMPos pos, double offsetX, double offsetY) : this()
        {

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static implicit operator AbsPos(UTMPos a)
        {
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetZone(AbsPos pos)
        {
            return 0;
        }
        /// <summary>
        /// The zone is a parameter, not derived from pos, so the caller chooses which zone's grid
        /// the result uses.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UTMPos ToUTM(AbsPos pos, int zone)
        {
            return default(UTMPos);

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<UTMPos> ToUTM(List<AbsPos> list, int zone)
        {
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AbsPos ToLLA()
        {
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<UTMPos> ToList(List<double[]> input, int zone)
        {
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double Distance(UTMPos b)
        {
            return 0;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double Bearing(UTMPos b)
        {
            return 0;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            return true;
        }
        /// <summary>
        /// Positions that compare equal must return the same hash.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            return 0;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(UTMPos other)
        {
            return true;
        }
        /// <summary>
        /// Keep these operators consistent with Equals(UTMPos).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator ==(UTMPos left, UTMPos right)
        {
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator !=(UTMPos left, UTMPos right)
        {
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return null;
        }
        public bool IsZero
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return true; }
        }
    }
}
