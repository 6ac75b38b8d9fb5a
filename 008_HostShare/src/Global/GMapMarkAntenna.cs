/*
 * A map marker for a ground antenna, drawn as a 12 by 16 slate-grey triangle with its point at the
 * top centre.
 */
using System.Windows.Media;
using System.Windows.Shapes;
using GMap.NET;
using GMap.NET.WindowsPresentation;

namespace HostShare.Global
{
    /// <summary>
    /// A ground antenna on the map.
    /// </summary>
    public class GMapMarkAntenna : GMapMarker
    {
        public GMapMarkAntenna(PointLatLng pos) : base(pos)
        {
            Shape = new Path { Data = Geometry.Parse("M 6,0 L 12,16 L 0,16 Z"), Width = 12, Height = 16, Fill = Brushes.SlateGray };
        }
    }
}
