using GMap.NET;

namespace HostShare.GMap.MapTools
{
    /// <summary>
    /// A circle of Radius pixels around a map position, kept in an overlay's Shapes.
    /// </summary>
    public class Ellipse
    {
        public PointLatLng Pos { get; set; }
        public double Radius { get; set; }
    }
}
