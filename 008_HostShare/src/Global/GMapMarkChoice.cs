using System.Windows.Media;
using System.Windows.Shapes;
using GMap.NET;
using GMap.NET.WindowsPresentation;

namespace HostShare.Global
{
    /// <summary>
    /// The point chosen on the map, turned to the heading it is flown at.
    /// </summary>
    public class GMapMarkChoice : GMapMarker
    {
        private double _mHeading;

        public GMapMarkChoice(PointLatLng pos, RenderScheme scheme) : base(pos)
        {
            Shape = new Path { Data = Geometry.Parse("M 6,0 L 12,12 L 0,12 Z"), Width = 12, Height = 12, Fill = Brushes.LimeGreen };
        }

        public double Heading
        {
            get => _mHeading;
            set
            {
                _mHeading = value;
                Shape.RenderTransform = new RotateTransform(value, 6, 6);
            }
        }
    }
}
