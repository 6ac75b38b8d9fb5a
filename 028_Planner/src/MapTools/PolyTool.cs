/*
 * Implements a map tool for drawing a polygon by clicking vertices. While the tool is applied it
 * listens to the map's mouse events and keeps two routes on the map: route holds the clicked
 * vertices, and tipRoute is a faint preview built from those vertices plus the cursor. Before the
 * first click the cursor snaps to nearby existing points. A right click calls Complete, which
 * either hands the finished outline to the plan or discards it. Either way, Clear rebuilds both
 * routes for the next shape.
 */
using GMap.NET;
using GMap.NET.WindowsPresentation;
using HostShare.GMap.MapTools;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Planner.MapTools
{
    /// <summary>
    /// 绘制多边形
    /// </summary>
    class PolyTool : BaseTool
    {
        /// <summary>
        /// 应用工具
        /// </summary>
        /// <param name="ctrl"></param>
        public override void Apply(GMapControl ctrl)
        {
            // Runs first; every later step works through this.ctrl.
            base.Apply(ctrl);

            this.ctrl.MouseDown += OnMapMouseDown;
            this.ctrl.MouseMove += OnMapMouseMove;

            // Transparent fill leaves only the outline of the clicked vertices visible.
            route = new MapRoute(new List<PointLatLng>());
            route.Fill = new SolidColorBrush(Colors.Transparent);
            this.ctrl.Markers.Add(route);

            // The preview shape gets the same press handler, so a click that lands on the faint
            // preview still adds a vertex.
            tipRoute = new MapRoute(new List<PointLatLng>());
            tipRoute.Stroke = new SolidColorBrush(Colors.White);
            tipRoute.Opacity = 0.2;
            tipRoute.Shape.MouseDown += OnMapMouseDown;
            this.ctrl.Markers.Add(tipRoute);
        }

        /// <summary>
        /// 取消工具
        /// </summary>
        public override void UnApply()
        {
            this.ctrl.MouseDown -= OnMapMouseDown;
            this.ctrl.MouseMove -= OnMapMouseMove;
            this.ctrl.Markers.Remove(route);
            this.ctrl.Markers.Remove(tipRoute);
        }

        /// <summary>
        /// 当鼠标按下生成点并刷新轮廓
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMapMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Pixel coordinates are truncated to whole pixels before being converted to
            // latitude/longitude.
            var pos = ctrl.FromLocalToLatLng((int)e.GetPosition(ctrl).X, (int)e.GetPosition(ctrl).Y);
            if (e.ChangedButton == MouseButton.Left && e.ButtonState == MouseButtonState.Pressed)//左键
            {
                // The shape is regenerated after each added vertex, and the preview is rebuilt at
                // the clicked point so it already includes the new vertex.
                route.Points.Add(pos);
                route.RegenerateShape(ctrl);
                UpdateTipRoute(pos);
            }
            else if (e.ChangedButton == MouseButton.Right && e.ButtonState == MouseButtonState.Pressed)    //右键
            {
                Complete();
            }
            isMouseDown = true;
            // Marking the event handled keeps a press on the preview shape from bubbling up to the
            // map's own handler and adding the same point twice. isMouseDown becomes true after
            // every press, including the right click that finishes a shape, and only Complete
            // resets it.
            e.Handled = true;
        }

        /// <summary>
        /// 当鼠标移动刷新临时轮廓
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMapMouseMove(object sender, MouseEventArgs e)
        {
            var pos = ctrl.FromLocalToLatLng((int)e.GetPosition(ctrl).X, (int)e.GetPosition(ctrl).Y);
            // Snapping runs only while isMouseDown is false, so it shapes only the cursor before
            // the first press.
            if (!isMouseDown)
            {
                //动态磁吸
                var nearestMarkPoi = route.Points.Find(x => ctrl.MapProvider.Projection.GetDistance(pos, x) < MAGNET_DISTANCE);   //先从已有点查找
                if (!nearestMarkPoi.IsEmpty)
                    pos = nearestMarkPoi;
                else
                {
                    // Falls back to points of other objCollect entries whose key Name contains the
                    // boundary text. The entry being drawn is excluded.
                    var nearestTrackedPois = (from d in objCollect from p in d.Value where d.Key != objKey && d.Key.Name.Contains("边界") select p).ToList(); //再从（边界）其余多边形查找
                    // A boundary point is taken only if its PixelDistance to the cursor is at most
                    // 2.
                    var nearestTrackedPoi = nearestTrackedPois.FirstOrDefault(x => PixelDistance(x, pos) <= 2);
                    if (!nearestTrackedPoi.IsEmpty)
                        pos = nearestTrackedPoi;
                }
            }
            UpdateTipRoute(pos);
        }

        /// <summary>
        /// 更新临时轮廓
        /// </summary>
        /// <param name="pos"></param>
        private void UpdateTipRoute(PointLatLng pos)
        {
            // The list is copied so the cursor point never enters route.Points. The preview shows
            // GetConvexHull's result for that list.
            var tempPoints = route.Points.ToList();
            tempPoints.Add(pos);
            tipRoute.Points = GetConvexHull(tempPoints);
            tipRoute.RegenerateShape(ctrl);
        }

        /// <summary>
        /// 完成绘制
        /// </summary>
        public override void Complete()
        {
            // Fewer than three vertices, or any stroke color other than yellow, discards the shape
            // through Clear.
            if (route.Points.Count >= 3 && route.Stroke.Color == Colors.Yellow)   //须为凸图形，否则无法逃亡时判断是否位于障碍内
                CompletePoly();
            else
                Clear();
            // Resetting re-enables cursor snapping.
            isMouseDown = false;
            return;
        }

        /// <summary>
        /// 完成绘制
        /// </summary>
        private void CompletePoly()
        {
            // Handles only two key kinds, and only in planning work mode; anything else is
            // discarded.
            if ((objKey is NormalSingle) && mainViewModel.WorkMode == (int)eWorkPlanMode.规划)   //直接测区，参考线多边形
            {
                var isClosed = mainViewModel.CreateLineClosed;
                var isCurved = mainViewModel.CreateLineCurved;
                var isLocked = mainViewModel.CreateLineLocked;
                var width = mainViewModel.LineWidth;
                var color = mainViewModel.LineColor;
                var altitude = mainViewModel.FlyHeight;
                var name = (objKey as NormalSingle).Symbol;
                // Every clicked corner gets the same fixed altitude value.
                var cornerAltitudes = (from p in route.Points select 119.94).ToList();
                var innerLines = new List<List<PointLatLng>> { new List<PointLatLng>() };
                // objCollect receives the points as clicked, before the first one is appended
                // below. AddRange copies the PointLatLng values, so that append does not reach
                // the stored entry.
                objCollect[objKey].AddRange(route.Points);
                // The first point is appended to close the outline. With clicks A, B,
                // C, D the line becomes A, B, C, D, A, so every click is kept.
                route.Points.Add(route.Points[0]);
                // One more altitude entry for the closing point keeps the altitude count equal to
                // the point count (n clicks give n+1).
                cornerAltitudes.Add(119.94);
                mapItemCollect.AddTeamLine(new AirLineInfo(false, name, isClosed, isCurved, isLocked, width, color, route.Points, cornerAltitudes, innerLines, 0, 1, altitude), 0, ctrl);
                Clear();
            }
            else if ((objKey is ObstacleBoun) && mainViewModel.WorkMode == (int)eWorkPlanMode.规划)   //障碍边界
            {
                // The obstacle outline is stored, copied into drawPoints and into a BoundaryPair,
                // and then passed to ObstacleRenew. The key is removed from objCollect only after
                // that.
                objCollect[objKey].AddRange(route.Points);
                (objKey as ObstacleBoun).drawPoints = route.Points.ToList();
                BoundaryPair p = new BoundaryPair();
                p.name = (objKey as ObstacleBoun).Name;
                p.poiList = route.Points.ToList();
                ObstacleRenew(p);
                objCollect.Remove(objKey);
                Clear();
            }
            else
            {
                Clear();
            }
        }

        /// <summary>
        /// 清除未绘制完的标志
        /// </summary>
        private void Clear()
        {
            // Both routes are rebuilt with the same settings as in Apply, including the preview's
            // press handler. objKey is cleared, so nothing further is stored until a new target is
            // set.
            ctrl.Markers.Remove(route);
            ctrl.Markers.Remove(tipRoute);

            route = new MapRoute(new List<PointLatLng>());
            route.Fill = new SolidColorBrush(Colors.Transparent);
            ctrl.Markers.Add(route);

            tipRoute = new MapRoute(new List<PointLatLng>());
            tipRoute.Stroke = new SolidColorBrush(Colors.White);
            tipRoute.Opacity = 0.2;
            tipRoute.Shape.MouseDown += OnMapMouseDown;
            ctrl.Markers.Add(tipRoute);

            objKey = null;
        }
    }
}
