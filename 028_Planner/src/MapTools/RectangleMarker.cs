using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Component.GIS;
using GMap.NET;
using GMap.NET.WindowsPresentation;

namespace Planner.MapTools
{
    /// <summary>
    /// An outline drawn on a layer over the map (its corners Points, turned about RegPoint); Move
    /// shifts it by pixels on the map.
    /// </summary>
    public class RectangleMarker : Shape
    {
        public RectangleMarker(IEnumerable<AbsPos> corners)
        {
            Points = corners.Select(p => new PointLatLng(p.Lat, p.Lng)).ToList();
            Stroke = Brushes.DodgerBlue;
            StrokeThickness = 2;
        }

        public List<PointLatLng> Points { get; }

        public Point RegPoint { get; set; }

        public PointLatLng getcenter() => new PointLatLng(Points.Average(p => p.Lat), Points.Average(p => p.Lng));

        public void Move(Point offset, GMapControl map)
        {
            for (int i = 0; i < Points.Count; i++)
            {
                var p = map.FromLatLngToLocal(Points[i]);
                Points[i] = map.FromLocalToLatLng((int)(p.X + offset.X), (int)(p.Y + offset.Y));
            }
            InvalidateVisual();
        }

        /// <summary> The closed outline in the map's pixels (the layer lies over the whole map). </summary>
        protected override Geometry DefiningGeometry
        {
            get
            {
                var map = (Parent as FrameworkElement)?.Parent as GMapControl;
                if (map == null || Points.Count == 0)
                    return Geometry.Empty;
                var local = Points.Select(p => map.FromLatLngToLocal(p)).Select(p => new Point(p.X, p.Y)).ToList();
                var figure = new PathFigure(local[0], new[] { new PolyLineSegment(local.Skip(1), true) }, true);
                return new PathGeometry(new[] { figure });
            }
        }
    }
}
