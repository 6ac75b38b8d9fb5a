namespace Component.Transact
{
    /// <summary>
    /// A point as longitude, latitude (degree) and height (m).
    /// </summary>
    public class LLA
    {
        public LLA(double lon, double lat, double height)
        {
            Lon = lon;
            Lat = lat;
            Height = height;
        }

        public double Lon { get; }

        public double Lat { get; }

        public double Height { get; }
    }
}
