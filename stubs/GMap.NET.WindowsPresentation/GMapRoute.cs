// Stand-in for GMap.NET.WindowsPresentation (GMapRoute): a polyline through lat/lng points.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GMap.NET.WindowsPresentation
{
    public class GMapRoute : GMapMarker
    {
        private bool showRouteInfo = true;

        public GMapRoute(IEnumerable<PointLatLng> points) : base(points.FirstOrDefault())
        {
            Points = new List<PointLatLng>(points);
        }

        public GMapRoute(IEnumerable<PointLatLng> points, string name) : this(points)
        {
            Name = name;
        }

        public string Name { get; set; }

        /// <summary>The route's points; after changing them, RegenerateShape (or the map's next layout) redraws the line.</summary>
        public List<PointLatLng> Points { get; set; }

        /// <summary>Whether the route's shape shows its tool tip (the route's info).</summary>
        public bool ShowRouteInfo
        {
            get => showRouteInfo;
            set
            {
                showRouteInfo = value;
                OnShapeChanged();
            }
        }

        /// <summary>Redraws the line from Points in the map's current view and places it.</summary>
        public virtual void RegenerateShape(GMapControl map)
        {
            if (map == null)
                return;
            UpdateShape(map);
            map.UpdateMarkerLocalPosition(this);
        }

        internal override void OnShapeChanged()
        {
            if (Shape != null)
                ToolTipService.SetIsEnabled(Shape, showRouteInfo);
        }

        internal override void UpdateShape(GMapControl map)
        {
            if (Shape == null)
                Shape = new Path { Stroke = Brushes.MidnightBlue, StrokeThickness = 2 };
            ShapeOutline.Update(this, Points, map, false);
        }
    }
}
