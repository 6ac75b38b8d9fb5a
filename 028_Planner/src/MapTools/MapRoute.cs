using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Shapes;
using GMap.NET;
using GMap.NET.WindowsPresentation;

namespace Planner.MapTools
{
    /// <summary>
    /// An outline drawn by the map tools: a closed line through its points, yellow unless given
    /// another stroke, with a fill and an opacity.
    /// </summary>
    public class MapRoute : GMapPolygon
    {
        private SolidColorBrush _mStroke;

        public MapRoute(List<PointLatLng> points) : base(points)
        {
            Shape = new Path { StrokeThickness = 2 };
            Stroke = new SolidColorBrush(Colors.Yellow);
        }

        public SolidColorBrush Stroke
        {
            get => _mStroke;
            set
            {
                _mStroke = value;
                ((System.Windows.Shapes.Shape)Shape).Stroke = value;
            }
        }

        public Brush Fill
        {
            get => (Shape as System.Windows.Shapes.Shape)?.Fill;
            set
            {
                if (Shape is System.Windows.Shapes.Shape s)
                    s.Fill = value;
            }
        }

        public double Opacity
        {
            get => Shape.Opacity;
            set => Shape.Opacity = value;
        }
    }
}
