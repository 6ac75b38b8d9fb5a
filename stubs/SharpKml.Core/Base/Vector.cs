// Stand-in for SharpKml (SharpKml.Base.Vector): a KML coordinate in degrees, altitude in metres.
using System.Globalization;

namespace SharpKml.Base
{
    public class Vector
    {
        public Vector()
        {
        }

        public Vector(double latitude, double longitude, double altitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Altitude = altitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        /// <summary>Left out of the KML text when null.</summary>
        public double? Altitude { get; set; }

        /// <summary>KML tuple "lon,lat[,alt]" in invariant culture.</summary>
        internal string ToKml(string separator)
        {
            string text = Format(Longitude) + separator + Format(Latitude);
            return Altitude.HasValue ? text + separator + Format(Altitude.Value) : text;
        }

        private static string Format(double value) => value.ToString("R", CultureInfo.InvariantCulture);
    }
}
