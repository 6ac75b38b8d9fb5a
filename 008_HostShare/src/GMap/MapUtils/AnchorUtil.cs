/*
 * Shows white square anchors over a map marker's points and, when an anchor gets a left
 * mouse-button release, copies that anchor's position back into the route, polygon or plain marker
 * it belongs to. Show and ShowList first clear the old anchors, then AddAnchors builds one anchor
 * per point and adds the shared overlay to MapCtrl if it is not already there. All state is static
 * and shared, so MapCtrl must be set before Show for the anchors to be drawn.
 */
using System.Collections.Generic;
using GMap.NET.WindowsPresentation;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using GMap.NET;

namespace HostShare.GMap.MapUtils
{
    public static partial class AnchorUtil
    {
        /// <summary>
        /// When true, a released anchor is not written back to its marker, but LeftMouseUpEvent is
        /// still raised.
        /// </summary>
        public static bool IsAnchorLock = false;
        /// <summary>
        /// Each anchor is offset by half this size (-6, -6) so the 12 by 12 square is centred on
        /// its point.
        /// </summary>
        static Size _mAnchorSize = new Size(12, 12);
        private static double _mArea;

        public static GMapControl MapCtrl { get; set; }
        public static GMapMarker TargetMarker { get; set; }
        public static List<GMapMarker> TargetMarkerList { get; private set; }
        private static GMapOverlay Overlay { get; }

        /// <summary>
        /// The points of the shown marker(s) when the anchors were put up.
        /// </summary>
        public static List<PointLatLng> OriPointts { get; private set; }

        public delegate void AnchorHandle(GMapMarker anchor);

        static AnchorUtil()
        {
            OriPointts = new List<PointLatLng>();
            Overlay = new GMapOverlay { Id = "Anchor" };
        }

        /// <summary>
        /// Puts a square anchor on each point of the marker (a route's or polygon's corners, else
        /// its position).
        /// </summary>
        public static void Show(GMapMarker m, int thickness = 0)
        {
            Clear();
            TargetMarker = m;
            AddAnchors(m, thickness);
        }

        public static void ShowList(List<GMapMarker> m)
        {
            Clear();
            TargetMarkerList = m;
            m.ForEach(x => AddAnchors(x, 0));
        }

        private static void AddAnchors(GMapMarker m, int thickness)
        {
            // Routes and polygons get one anchor per corner point, and any other marker gets a
            // single anchor at its Position.
            var pts = m is GMapRoute r ? r.Points : m is GMapPolygon p ? p.Points : new List<PointLatLng> { m.Position };
            OriPointts.AddRange(pts);
            foreach (var pt in pts)
            {
                // The anchor's Tag holds its owner marker and the rectangle's Tag holds the
                // anchor, which lets the mouse handlers find both.
                var anchor = new GMapMarker(pt) { Offset = new Point(-_mAnchorSize.Width / 2, -_mAnchorSize.Height / 2), Tag = m };
                var rect = new Rectangle { Width = _mAnchorSize.Width, Height = _mAnchorSize.Height, Fill = Brushes.White, Stroke = Brushes.Black, StrokeThickness = thickness + 1, Tag = anchor };
                rect.MouseLeftButtonUp += (s, e) => OnMouseLeftButtonUp(s, e);
                anchor.Shape = rect;
                Overlay.Markers.Add(anchor);
            }

            // The overlay is added only once, so repeated Show calls do not stack copies of it.
            if (MapCtrl != null && !MapCtrl.Overlays.Contains(Overlay))
                MapCtrl.Overlays.Add(Overlay);
        }

        private static void OnMouseLeftButtonUp(object sender, object e)
        {
            var anchor = (GMapMarker)((FrameworkElement)sender).Tag;
            OnPositionChanged(anchor);
            LeftMouseUpEvent?.Invoke(anchor);
        }

        /// <summary>
        /// Writes an anchor's position back into its marker, unless the anchors are locked.
        /// </summary>
        private static void OnPositionChanged(object sender)
        {
            var anchor = (GMapMarker)sender;
            if (IsAnchorLock || !(anchor.Tag is GMapMarker m))
                return;
            var pts = m is GMapRoute r ? r.Points : m is GMapPolygon p ? p.Points : null;
            // Anchors are added in point order, so an anchor's index among those with the same
            // owner is its point index. For example, a route's third anchor updates Points[2].
            var idx = Overlay.Markers.Where(a => a.Tag == m).ToList().IndexOf(anchor);
            if (pts != null && idx >= 0 && idx < pts.Count)
                pts[idx] = anchor.Position;
            else if (pts == null)
                m.Position = anchor.Position;
        }


        /// <summary>
        /// The overlay stays on the map, left empty.
        /// </summary>
        public static void Clear()
        {
            Overlay.Markers.Clear();
            OriPointts.Clear();
            TargetMarker = null;
            TargetMarkerList = null;
        }


        public static event AnchorHandle LeftMouseUpEvent;

    }
}
