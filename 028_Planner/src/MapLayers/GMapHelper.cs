using System.Collections.Generic;
using System.Linq;
using GMap.NET.WindowsPresentation;

namespace Planner.MapLayers
{
    /// <summary>
    /// What the region tools draw on the planner's map: the cut preview (markers, routes and
    /// polygons), the anchors to cut at, and the aircraft whose routes are edited. Hide takes it
    /// all off the map.
    /// </summary>
    public static class GMapHelper
    {
        private static readonly GMapOverlay Layer = new GMapOverlay { Id = "Cutter" };

        public static GMapOverlay Anchors { get; } = new GMapOverlay { Id = "Anchors" };

        public static MapObjectCollection<GMapMarker> Markers => Shown(Layer).Markers;
        public static MapObjectCollection<GMapRoute> Routes => Shown(Layer).Routes;
        public static MapObjectCollection<GMapPolygon> Polygons => Shown(Layer).Polygons;
        public static List<GMapMarker> UAVs { get; } = new List<GMapMarker>();

        /// <summary> The overlay, put on the planner's map if it is not there yet. </summary>
        public static GMapOverlay Shown(GMapOverlay overlay)
        {
            var map = TaskPlanControl.GridMapCtrl;
            if (map != null && !map.Overlays.Contains(overlay))
                map.Overlays.Add(overlay);
            return overlay;
        }

        public static void Hide()
        {
            foreach (var o in new[] { Layer, Anchors })
            {
                o.Clear();
                TaskPlanControl.GridMapCtrl?.Overlays.Remove(o);
            }
            UAVs.Clear();
        }
    }
}
