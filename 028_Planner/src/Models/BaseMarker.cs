using System.Windows;
using System.Windows.Media;
using GMap.NET;
using GMap.NET.WindowsPresentation;

namespace Planner.Models
{
    /// <summary>
    /// A marker of a map node, drawn as a dot. Its outline (a circle as centre and rim point, or a
    /// rectangle) is Shape; the element drawn is GMapMarker.Shape. Pressing the dot makes it the
    /// pressed marker the editing tools work on.
    /// </summary>
    public class BaseMarker : GMapMarker
    {
        public static BaseMarker Pressed { get; set; }

        public BaseMarker(PointLatLng pos) : base(pos)
        {
            base.Shape = new System.Windows.Shapes.Ellipse { Width = 10, Height = 10, Fill = Brushes.OrangeRed, Stroke = Brushes.White };
            Offset = new Point(-5, -5);
            base.Shape.PreviewMouseLeftButtonDown += (s, e) => Pressed = this;
        }

        public BaseNode Node { get; set; }
        public bool IsCircle { get; set; }
        public bool IsRect { get; set; }
        public new PathShape Shape { get; set; }
    }

    /// <summary> A marker standing for an area (its outline in Shape). </summary>
    public class ShapeMarker : BaseMarker
    {
        public ShapeMarker(PointLatLng pos, PathShape shape) : base(pos)
        {
            Shape = shape;
            IsRect = shape is RectangleShape;
        }
    }
}
