using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using GMap.NET;
using GMap.NET.WindowsPresentation;
using Planner.Models;

namespace Planner.MapTools
{
    /// <summary>
    /// The planner's map tools: HostShare's BaseTool with the state they share. Drawing (PolyTool,
    /// RectTool): the outline being drawn (route) and its preview (tipRoute), the object it is
    /// drawn for (objKey) and the points drawn for every object (objCollect). Node editing
    /// (MoveTool, FreeLineTool): the pressed target and the drag. Marking (StripeTool): the marked
    /// points, their overlay and the result kept in buffer.
    /// </summary>
    public class BaseTool : HostShare.GMap.MapTools.BaseTool
    {
        private readonly ToolOverlay _mOverlay = new ToolOverlay();
        private readonly GMapOverlay _mMarkersOverlay = new GMapOverlay();

        /// <summary> Takes the tool's overlays off the map. </summary>
        public override void UnApply()
        {
            base.UnApply();
            ctrl?.Overlays.Remove(_mOverlay);
            ctrl?.Overlays.Remove(_mMarkersOverlay);
        }

        /// <summary> The overlay, put on the tool's map when first drawn on. </summary>
        private T OnMap<T>(T overlay) where T : GMapOverlay
        {
            if (ctrl != null && !ctrl.Overlays.Contains(overlay))
                ctrl.Overlays.Add(overlay);
            return overlay;
        }

        #region 绘制
        /// <summary> Snapping reach to a placed point (km). </summary>
        protected const double MAGNET_DISTANCE = 0.01;

        protected MapRoute route;
        protected MapRoute tipRoute;
        protected bool isMouseDown;

        private Symbol _objKey;

        /// <summary> The object drawn; setting it gives it an (empty) entry in objCollect. </summary>
        public Symbol objKey
        {
            get => _objKey;
            set
            {
                _objKey = value;
                if (value != null && !objCollect.ContainsKey(value))
                    objCollect.Add(value, new List<PointLatLng>());
            }
        }

        protected static ObjCollect objCollect => ObjCollect.Instance;
        protected static MainViewModel mainViewModel => MainViewModel.Instance;
        protected static MapItemCollect mapItemCollect => MapItemCollect.Instance;
        protected static LayerConfig layerConfig => LayerConfig.Instance;

        /// <summary> Distance in pixels between two positions on the map. </summary>
        protected double PixelDistance(PointLatLng a, PointLatLng b) => ctrl.FromLatLngToLocal(a).DistanceTo(ctrl.FromLatLngToLocal(b));

        /// <summary> The convex hull of the points (monotone chain), closed back to its first point. </summary>
        protected static List<PointLatLng> GetConvexHull(List<PointLatLng> points)
        {
            var pts = points.Distinct().OrderBy(p => p.Lng).ThenBy(p => p.Lat).ToList();
            if (pts.Count < 3)
                return pts;
            double Cross(PointLatLng o, PointLatLng a, PointLatLng b) => (a.Lng - o.Lng) * (b.Lat - o.Lat) - (a.Lat - o.Lat) * (b.Lng - o.Lng);
            var hull = new List<PointLatLng>();
            foreach (var pass in new[] { pts, Enumerable.Reverse(pts).ToList() })
            {
                int start = hull.Count;
                foreach (var p in pass)
                {
                    while (hull.Count >= start + 2 && Cross(hull[hull.Count - 2], hull[hull.Count - 1], p) <= 0)
                        hull.RemoveAt(hull.Count - 1);
                    hull.Add(p);
                }
                hull.RemoveAt(hull.Count - 1);
            }
            hull.Add(hull[0]);
            return hull;
        }

        /// <summary> Draws the obstacle boundary anew: one outline per name. </summary>
        protected void ObstacleRenew(BoundaryPair pair)
        {
            var old = ctrl.Markers.OfType<MapRoute>().FirstOrDefault(r => Equals(r.Tag, pair.name));
            if (old != null)
                ctrl.Markers.Remove(old);
            var outline = new MapRoute(pair.poiList) { Tag = pair.name, Fill = new SolidColorBrush(Color.FromArgb(64, 255, 0, 0)) };
            outline.Stroke = new SolidColorBrush(Colors.Red);
            ctrl.Markers.Add(outline);
        }

        /// <summary> Lets the map show through the regional mission's outlines while they are planned. </summary>
        protected void RegionalTransparentMap()
        {
            foreach (var r in ctrl.Markers.OfType<MapRoute>())
                r.Fill = Brushes.Transparent;
        }
        #endregion

        #region 节点编辑
        /// <summary> Pixels the pointer moves before a free line takes its next point. </summary>
        protected const double SEGMENTDISTANCE = 4;

        protected GMapControl MapCtrl => ctrl;
        protected bool WhileMouseDown;
        protected bool IsEditable = true;
        protected Point MouseDownPoint;
        protected PointLatLng MouseDragPointLatLng;

        /// <summary> The node marker last pressed (BaseMarker sets it); cleared when the button is released. </summary>
        protected BaseMarker SelectTarget { get => BaseMarker.Pressed; set => BaseMarker.Pressed = value; }

        protected static PlanModel _model => PlanModel.Instance;

        /// <summary>
        /// The free line's dots, its path, and its first (MouseShowMarker) and last marker, the
        /// transfer points where the line is joined.
        /// </summary>
        protected GMapOverlay markersOverlay => OnMap(_mMarkersOverlay);
        protected readonly PathShape Shape = new PathShape();
        protected BaseMarker MouseShowMarker => new BaseMarker(Shape.Points.FirstOrDefault()) { Node = new BaseNode { Tag = NodeType.TRANS } };
        protected BaseMarker markerEnd => new BaseMarker(Shape.Points.LastOrDefault()) { Node = new BaseNode { Tag = NodeType.TRANS } };

        /// <summary> Gates and transfer points follow the pointer from the press on. </summary>
        protected void MoveBase(BaseMarker target, Point point)
        {
            BeginDrag(point);
            target.Position = MouseDragPointLatLng;
        }

        /// <summary> An obstacle moves as a whole, by the drag from where it was pressed. </summary>
        protected void MoveObstacle(BaseMarker target, Point point) => BeginDrag(point);

        /// <summary> A route moves as a whole: every point by the drag since the last step. </summary>
        protected void MoveRoute(BaseMarker target, Point point)
        {
            var pos = ctrl.FromLocalToLatLng((int)point.X, (int)point.Y);
            if (WhileMouseDown && target.Shape != null)
            {
                double dLat = pos.Lat - MouseDragPointLatLng.Lat, dLng = pos.Lng - MouseDragPointLatLng.Lng;
                target.Shape.Points = target.Shape.Points.Select(p => new PointLatLng(p.Lat + dLat, p.Lng + dLng)).ToList();
                target.Position = new PointLatLng(target.Position.Lat + dLat, target.Position.Lng + dLng);
            }
            BeginDrag(point);
        }

        /// <summary> A security zone moves as a whole, as an obstacle does. </summary>
        protected void MoveSecurity(ShapeMarker target, Point point) => BeginDrag(point);

        private void BeginDrag(Point point)
        {
            WhileMouseDown = true;
            MouseDownPoint = point;
            MouseDragPointLatLng = ctrl.FromLocalToLatLng((int)point.X, (int)point.Y);
        }
        #endregion

        #region 标记
        /// <summary> The marked points, what is drawn for them, and the finished result. </summary>
        protected readonly List<PointLatLng> markers = new List<PointLatLng>();
        protected ToolOverlay overlay => OnMap(_mOverlay);
        protected ToolOverlay buffer => ToolOverlay.Buffer;
        protected readonly MapRoute polygon = new MapRoute(new List<PointLatLng>());
        protected readonly ColorPolyLine colorPolyLine = new ColorPolyLine();
        protected int polyLinePointCounter;

        /// <summary> The label shown on the map: distance, pitch, azimuth and progress. </summary>
        protected string desc = "距离: {0}  俯仰: {1}  方位: {2}  进度: {3}";
        protected readonly object[] descArguments = { "-", "-", "-", "-" };

        protected PointLatLng NowPointOnMouse { get; set; }
        protected PointLatLng LastMarker { get; set; }

        protected GMapMarker createMarker(PointLatLng pos) =>
            new GMapMarker(pos) { Shape = new Ellipse { Width = 8, Height = 8, Fill = Brushes.LightSteelBlue }, Offset = new Point(-4, -4) };

        /// <summary> The marker for the counter-th point; each call counts on. </summary>
        protected GMapMarker GetMarker(int counter)
        {
            polyLinePointCounter = counter + 1;
            return new GMapMarker(NowPointOnMouse) { Shape = new TextBlock { Text = polyLinePointCounter.ToString() }, Tag = this };
        }

        protected void AddMarker(GMapMarker marker) => overlay.Markers.Add(marker);
        #endregion
    }
}
