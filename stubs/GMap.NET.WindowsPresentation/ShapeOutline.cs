// Stand-in for GMap.NET.WindowsPresentation: draws a route's or polygon's points into its shape,
// in pixels relative to the first point (which becomes the marker's position).
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GMap.NET.WindowsPresentation
{
    internal static class ShapeOutline
    {
        public static void Update(GMapMarker marker, List<PointLatLng> points, GMapControl map, bool closed)
        {
            if (points == null || points.Count == 0)
            {
                SetPoints(marker.Shape, new List<Point>(), closed);
                return;
            }
            marker.Position = points[0];
            Point origin = map.ToLocal(points[0]);
            List<Point> local = points.Select(p => { Point l = map.ToLocal(p); return new Point(l.X - origin.X, l.Y - origin.Y); }).ToList();
            SetPoints(marker.Shape, local, closed);
        }

        private static void SetPoints(FrameworkElement shape, List<Point> local, bool closed)
        {
            switch (shape)
            {
                case Path path:
                    var figure = new PathFigure { IsClosed = closed, IsFilled = closed };
                    if (local.Count > 0)
                    {
                        figure.StartPoint = local[0];
                        figure.Segments.Add(new PolyLineSegment(local.Skip(1), true));
                    }
                    var geometry = new PathGeometry();
                    geometry.Figures.Add(figure);
                    path.Data = geometry;
                    break;
                case Polygon polygon:
                    polygon.Points = new PointCollection(local);
                    break;
                case Polyline polyline:
                    polyline.Points = new PointCollection(local);
                    break;
            }
        }
    }
}
