using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using GMap.NET;
using GMap.NET.WindowsPresentation;

namespace HostShare.Global
{
    /// <summary>
    /// An aircraft on the map: an arrow turned to its heading, drawn after its render scheme.
    /// </summary>
    public class GMapMarkUAV : GMapMarker
    {
        private static readonly Geometry Arrow = Geometry.Parse("M 8,0 L 16,20 L 8,15 L 0,20 Z");

        public GMapMarkUAV(PointLatLng pos, string name) : this(pos, name, new RenderScheme())
        {
        }

        public GMapMarkUAV(PointLatLng pos, string name, RenderScheme scheme) : base(pos)
        {
            Name = name;
            Scheme = scheme;
            Shape = new Path { Data = Arrow, Width = 16, Height = 20, Stretch = Stretch.None, ToolTip = name };
            RegenImage();
        }

        public string Name { get; }

        public RenderScheme Scheme { get; }

        /// <summary>
        /// Degrees from north, as flown and as the GPS gives it.
        /// </summary>
        public double Heading { get; set; }
        public double GPSHeading { get; set; }

        /// <summary>
        /// Draws the arrow again for the heading and the aircraft's state.
        /// </summary>
        public void RegenImage()
        {
            if (!(Shape is Path arrow))
                return;
            arrow.Fill = Scheme.IsSignalLost ? Brushes.Gray : Scheme.IsLeader ? Brushes.Gold : Brushes.DeepSkyBlue;
            arrow.Stroke = Scheme.IsGuided ? Brushes.Red : Brushes.Black;
            arrow.RenderTransform = new RotateTransform(Heading, 8, 10);
        }

        /// <summary>
        /// The marker's arrow as an image, for a list of aircraft of the given type.
        /// </summary>
        public static ImageSource ToImgIcon(GMapMarkUAV marker, object uavType)
        {
            marker.RegenImage();
            var arrow = (Path)marker.Shape;
            return new DrawingImage(new GeometryDrawing(arrow.Fill, new Pen(arrow.Stroke, 1), Arrow));
        }
    }
}
