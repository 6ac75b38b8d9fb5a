// Stand-in for GMap.NET.WindowsPresentation (GMapPolygon): a closed outline through lat/lng points.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GMap.NET.WindowsPresentation
{
    public class GMapPolygon : GMapMarker
    {
        public GMapPolygon(IEnumerable<PointLatLng> points) : base(points.FirstOrDefault())
        {
            Points = new List<PointLatLng>(points);
        }

        /// <summary>The outline's corners; after changing them, RegenerateShape (or the map's next layout) redraws it.</summary>
        public List<PointLatLng> Points { get; set; }

        /// <summary>Redraws the outline from Points in the map's current view and places it.</summary>
        public virtual void RegenerateShape(GMapControl map)
        {
            if (map == null)
                return;
            UpdateShape(map);
            map.UpdateMarkerLocalPosition(this);
        }

        internal override void UpdateShape(GMapControl map)
        {
            if (Shape == null)
                Shape = new Path
                {
                    Stroke = Brushes.MidnightBlue,
                    StrokeThickness = 2,
                    Fill = new SolidColorBrush(Color.FromArgb(64, 0, 0, 139))
                };
            ShapeOutline.Update(this, Points, map, true);
        }
    }
}
