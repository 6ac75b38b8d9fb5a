using System.Linq;
using System.Windows;
using System.Windows.Input;
using GMap.NET;
using GMap.NET.WindowsPresentation;

namespace HostShare.GMap.MapTools
{
    /// <summary>
    /// The map the tools draw on: a GMapControl with the pointer and drag helpers the tools need.
    /// A view that offers these tools places this control instead of a plain GMapControl.
    /// </summary>
    public class TtBase : GMapControl
    {
        /// <summary>
        /// Whether dragging with the mouse pans the map.
        /// </summary>
        public bool IsDragMap { get => CanDragMap; set => CanDragMap = value; }

        /// <summary>
        /// Set after a double click removed a point, so the press that follows adds none.
        /// </summary>
        public bool IsMouseDoubleClick { get; set; }

        public PointLatLng GetMousePoint()
        {
            Point p = Mouse.GetPosition(this);
            return FromLocalToLatLng((int)p.X, (int)p.Y);
        }

        /// <summary>
        /// The topmost marker whose shape covers the local point, or null.
        /// </summary>
        public GMapMarker GetMarkerUnderPoint(Point p)
        {
            return Markers.LastOrDefault(m => m.Shape != null && m.Shape.IsVisible
                && new Rect(m.Shape.TranslatePoint(new Point(0, 0), this), m.Shape.RenderSize).Contains(p));
        }

        public Point FromLpToPoint(PointLatLng lp)
        {
            GPoint g = FromLatLngToLocal(lp);
            return new Point(g.X, g.Y);
        }
    }
}
