namespace Component.GIS
{
    using System;
    using System.Runtime.CompilerServices;
    using Component.Share;
    using System.Runtime.Serialization;

    /// <summary>
    /// Data structure to represent and control a segment of straight line.
    /// LatLng <-> UTMP P1 <-> UTMP P2 <-> LatLng
    /// P1 , P2 supposed to be in same UTM zone.
    /// </summary>
    /// <remarks> This line is unidirectional. </remarks>
    [Serializable]
    public partial struct Linelatlng
    {
        /// <summary> Start point of this line </summary>
        [DataMember]
        public UTMPos P1;

        /// <summary> End point of this line </summary>
        [DataMember]
        public UTMPos P2;

        /// <summary> How a route builder extends this line at its ends. </summary>
        public TransExtOption ExtOption;

        /// <summary> Extension length (m) that goes with ExtOption. </summary>
        public float ExtSpan;

        /// <summary> Yaw (radians, clockwise from grid north) to hold toward the end. </summary>
        public double YawToEnd;

        /// <summary> Flight altitude along the line (m). </summary>
        public double Alt;

        public UTMPos start => P1;

        public UTMPos end => P2;

        public int Zone => P1.Zone;

        /// <summary> Horizontal length (m). </summary>
        public double DistFlatM => Length;

        public AbsPos Start => P1.ToLLA();

        public AbsPos End => P2.ToLLA();

        /// <summary> Start at the line's flight altitude. </summary>
        public AbsPos StartPos => P1.ToAbsPos(Alt);

        public AbsPos EndPos => P2.ToAbsPos(Alt);

        /// <summary> Unit direction with X east, Y up and Z north. </summary>
        public Vector3D Dir
        {
            get
            {
                UTMPos u = UnitVector;
                return new Vector3D(u.X, 0, u.Y);
            }
        }

        /// <summary> Bearing in degrees, 0..360 clockwise from grid north. </summary>
        public double GetAngle() => (Bearing * 180 / Math.PI + 360) % 360;

        /// <summary> Ground distance (m) from p to the nearest point of the segment. </summary>
        public double DistTo(UTMPos p)
        {
            if (p.Zone != P1.Zone)
                p = p.ToUTM(P1.Zone);
            double dx = UTMPos.DeltaX(P2, P1), dy = UTMPos.DeltaY(P2, P1), len2 = dx * dx + dy * dy;
            double t = len2 == 0 ? 0 : Math.Max(0, Math.Min(1, (UTMPos.DeltaX(p, P1) * dx + UTMPos.DeltaY(p, P1) * dy) / len2));
            return p.Distance(new UTMPos(UTMPos.CalX(P1, t * dx), UTMPos.CalY(P1, t * dy)));
        }

        /// <summary> Swaps the ends in place. </summary>
        public void RevLatlngs()
        {
            var p = P1;
            P1 = P2;
            P2 = p;
        }

        /// <summary> Line segment length (m) </summary>
        public double Length
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Checkpoints();

                double dx = UTMPos.DeltaX(P2, P1);         // Vector P1 to P2
                double dy = UTMPos.DeltaY(P2, P1);
                // Plain Euclidean distance on the grid. Example: dx=3, dy=4 gives 5.
                return Math.Sqrt((dx * dx) + (dy * dy));
            }
        }

        /// <summary> Line segment directional bearing д (Radian) </summary>
        /// <remarks>
        /// Result positive in clockwise. |д| <= PI
        /// </remarks>
        public double Bearing
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Checkpoints();

                double dx = UTMPos.DeltaX(P2, P1);
                double dy = UTMPos.DeltaY(P2, P1);
                // A dx within NearEnough of zero is treated as due north or south, so the dy / dx
                // division is never done on a near-zero dx. Example: dx=1, dy=1 gives PI/2 - PI/4
                // = PI/4, and dx=-1, dy=1 gives -PI/4.
                if (!NearEnough(dx, 0.0))
                    return (dx > 0.0)
                        ? (+Math.PI * 0.5 - Math.Atan(dy / dx))
                        : (-Math.PI * 0.5 - Math.Atan(dy / dx));
                else if (dy >= 0.0)
                    return 0.0;
                else
                    return Math.PI;
            }
        }

        /// <summary> Line segment unit vector. </summary>
        public UTMPos UnitVector
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Checkpoints();

                double dx = UTMPos.DeltaX(P2, P1);   // Vector P1 to P2
                double dy = UTMPos.DeltaY(P2, P1);
                // When P1 equals P2, len is 0 and dx / len is NaN rather than an exception.
                double len = Math.Sqrt((dx * dx) + (dy * dy));

                return new UTMPos(dx / len, dy / len);
            }
        }

        /// <summary> Expend both ends of Linelatlng object with given length. </summary>
        /// <param name="p1Len"> Expand P1 with specified length to P2 direction. </param>
        /// <param name="p2Len"> Expand P2 with specified length to P1 direction. </param>
        /// <returns> Expanded line.（Positive）</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Linelatlng Expend(double p1Len, double p2Len)
        {
            Checkpoints();

            // Zero is allowed and leaves that end where it is. The exception always names p1Len,
            // whichever argument was negative.
            if (p1Len < 0.0 || p2Len < 0.0)
                throw new ArgumentOutOfRangeException("p1Len",
                    "Error line expanded length.");

            UTMPos unit = UnitVector;

            // P1 is shifted by minus the unit vector times p1Len, and P2 by plus it times p2Len,
            // so the two ends move in opposite senses.
            return new Linelatlng(UTMPos.CalX(P1, -(unit.X) * p1Len),
                                  UTMPos.CalY(P1, -(unit.Y) * p1Len),
                                  UTMPos.CalX(P2, unit.X * p2Len),
                                  UTMPos.CalY(P2, unit.Y * p2Len), P1.Zone);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Linelatlng(UTMPos p1, UTMPos p2)
        {
            P1 = p1;
            P2 = p2;
        }

        /// <summary> Line from (x1, y1) to (x2, y2) on the grid of the given zone. </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Linelatlng(double x1, double y1, double x2, double y2, int zone = 0)
            : this(new UTMPos(x1, y1, zone), new UTMPos(x2, y2, zone))
        {
        }

        /// <summary>
        /// Each point is converted on its own, so both are assumed to lie in the same zone.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Linelatlng(AbsPos p1, AbsPos p2)
            : this(Mgrs.FromPos(p1), Mgrs.FromPos(p2))
        {
        }

        /// <summary> Get offset line to specified direction. </summary>
        /// <param name="bearing"> Target bearing. </param>
        /// <param name="dist"> Target distance. </param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Linelatlng Offset(double bearing, double dist)
        {
            // Both ends move by the same amount, so the result keeps the same Length and Bearing.
            Checkpoints();

            return new Linelatlng(OffsetPoint(P1, bearing, dist),
                                  OffsetPoint(P2, bearing, dist));
        }

        /// <summary>
        /// Reverse P1 and P2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Linelatlng Reverse()
        {
            // Swapping the ends turns Bearing by PI. Example: PI/4 becomes -3*PI/4.
            return new Linelatlng(P2, P1);
        }


        /// <summary>
        /// The bearing is measured clockwise from +Y as in Bearing, so sin drives X and cos drives
        /// Y. Example: bearing PI/2 and dist 10 shifts X by 10 and Y by 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static UTMPos OffsetPoint(UTMPos input, double bearing, double dist)
            => new UTMPos(UTMPos.CalX(input, (Math.Sin(bearing) * dist)),
                          UTMPos.CalY(input, (Math.Cos(bearing) * dist)), input.Zone);

        /// <summary> Both ends must lie in the same UTM zone. </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Checkpoints()
        {
            if (P1.Zone != P2.Zone)
                throw new InvalidOperationException("P1 and P2 are not in the same UTM zone.");
        }

        /// <summary> Equal within a micrometre. </summary>
        private static bool NearEnough(double a, double b) => Math.Abs(a - b) < 1e-6;
    }
}
