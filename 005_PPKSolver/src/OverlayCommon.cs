/*
 * Shows or hides a map layer's content by collapsing each item's shape, so the items stay in the
 * layer and can be shown again.
 */
using System.Linq;
using System.Windows;
using GMap.NET.WindowsPresentation;

namespace PPKSolver
{
    public static class OverlayCommon
    {
        /// <summary>Shows or hides what the map layer draws.</summary>
        public static void SetOverlayVisible(string layer, bool visible)
        {
            var overlay = MapRenderer.GetOverlay(layer);
            // Items that have no shape yet are skipped.
            foreach (var item in overlay.Markers.Concat<GMapMarker>(overlay.Routes).Concat(overlay.Polygons).Where(m => m.Shape != null))
                item.Shape.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
