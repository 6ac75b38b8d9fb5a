using Component.GIS;

namespace GISView
{
    /// <summary>
    /// A position: latitude, longitude (degrees) and altitude (m).
    /// </summary>
    public class PointLLA
    {
        public PointLLA()
        {
        }

        /// <summary>
        /// From lat, lng, alt.
        /// </summary>
        public PointLLA(double[] lla)
        {
            Lat = lla[0];
            Lng = lla[1];
            Alt = lla[2];
        }

        public double Lat { get; }

        public double Lng { get; }

        public double Alt { get; }

        /// <summary>
        /// Straight distance in metres, altitude included.
        /// </summary>
        public double GetDistance(PointLLA other) => Fun.GetDist(new AbsPos(Lng, Lat, Alt), new AbsPos(other.Lng, other.Lat, other.Alt));
    }
}
