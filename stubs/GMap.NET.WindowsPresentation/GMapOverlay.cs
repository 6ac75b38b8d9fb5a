// Stand-in for GMap.NET.WindowsPresentation (GMapOverlay): a named layer of markers, routes and
// polygons that a GMapControl shows once the overlay is in its Overlays.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace GMap.NET.WindowsPresentation
{
    public class GMapOverlay
    {
        public GMapOverlay()
        {
            Markers.CollectionChanged += (s, e) => Control?.InvalidateMap();
            Routes.CollectionChanged += (s, e) => Control?.InvalidateMap();
            Polygons.CollectionChanged += (s, e) => Control?.InvalidateMap();
        }

        /// <summary>The map whose Overlays hold this overlay.</summary>
        internal GMapControl Control { get; set; }

        public string Id { get; set; }

        public MapObjectCollection<GMapMarker> Markers { get; } = new MapObjectCollection<GMapMarker>();

        public MapObjectCollection<GMapRoute> Routes { get; } = new MapObjectCollection<GMapRoute>();

        public MapObjectCollection<GMapPolygon> Polygons { get; } = new MapObjectCollection<GMapPolygon>();

        /// <summary>Extra shapes kept with the layer; the callers supply their own shape type, which the stand-in does not draw.</summary>
        public ObservableCollection<object> Shapes { get; } = new ObservableCollection<object>();

        /// <summary>Every point on the layer: marker positions (a route or polygon kept as a marker gives its points), then route and polygon points.</summary>
        public IEnumerable<PointLatLng> Points =>
            Markers.SelectMany(PointsOf).Concat(Routes.SelectMany(r => r.Points)).Concat(Polygons.SelectMany(p => p.Points));

        public void Clear()
        {
            Markers.Clear();
            Routes.Clear();
            Polygons.Clear();
            Shapes.Clear();
        }

        private static IEnumerable<PointLatLng> PointsOf(GMapMarker marker)
        {
            if (marker is GMapRoute route)
                return route.Points;
            if (marker is GMapPolygon polygon)
                return polygon.Points;
            return new[] { marker.Position };
        }
    }
}
