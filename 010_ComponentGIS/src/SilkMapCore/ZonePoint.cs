namespace SilkMapCore
{
    /// <summary>A zone corner or centre: X is the longitude, Y the latitude, in degrees.</summary>
    public class ZonePoint
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
}
