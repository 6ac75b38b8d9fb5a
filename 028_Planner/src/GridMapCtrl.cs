using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Component.GIS;
using Component.Survey;
using GMap.NET;
using GMap.NET.WindowsPresentation;
using Planner.MapTools;

namespace Planner
{
    /// <summary>
    /// The planner's map: draws the selected task's lines and its take-off point, and picks a
    /// take-off point with the SetLandPosTool. Its layers: the areas drawn, the finished nodes,
    /// and the points of the free line being edited (whose markers can be dragged).
    /// </summary>
    public class GridMapCtrl : GMapControl
    {
        private readonly SetLandPosTool _mLandTool = new SetLandPosTool();
        private bool _mSelecting;
        private PlanFreeLine _mFreeLine;
        private bool _mEditable;
        private CustomMarker _mDragged;

        public GridMapCtrl()
        {
            Overlays.Add(MapItemCollect.Instance.Areas);
            Overlays.Add(new GMapOverlay { Id = "Nodes" });
            Overlays.Add(GeoUiHelper.Instance.AllMarkerOverlay);
        }

        public ViewType MViewType => ViewType.Planner;

        public TaskRoutes Routes { get; private set; }

        public void ShowTask(PlanTask task)
        {
            Routes = task?.TaskLines == null || task.TaskLines.Count == 0 ? null : new TaskRoutes(task);
            RoutesShow();
            if (Routes != null)
                Position = Pt(task.TaskLines[0].StartPos);
        }

        public void RoutesShow()
        {
            MapRoutes.Clear();
            Markers.Clear();
            if (Routes == null)
                return;
            var points = Routes.Task.TaskLines.SelectMany(l => new[] { Pt(l.StartPos), Pt(l.EndPos) }).ToList();
            MapRoutes.Add(new GMapRoute(points) { Shape = new Path { Stroke = Brushes.Yellow, StrokeThickness = 2 } });
            var land = Routes.Task.LandPos;
            if (land != null)
                Markers.Add(new GMapMarker(Pt(land)) { Shape = new Ellipse { Width = 12, Height = 12, Fill = Brushes.Red } });
        }

        public void StartSelectionLand()
        {
            if (_mSelecting)
                return;
            _mSelecting = true;
            _mLandTool.Apply(this);
        }

        public void FinishSelectionLand()
        {
            if (!_mSelecting)
                return;
            _mSelecting = false;
            _mLandTool.UnApply();
        }

        /// <summary> Shows the free line's points (named by number) and its path; editable: they can be dragged. </summary>
        public void DrawPlanFreeLine(PlanFreeLine freeLine, bool editable)
        {
            _mFreeLine = freeLine;
            var layer = GeoUiHelper.Instance.AllMarkerOverlay;
            layer.Clear();
            var points = freeLine.FreePoints ?? new List<TaskCmd>();
            layer.Routes.Add(new GMapRoute(points.Select(p => Pt(p.Pos))) { Shape = new Path { Stroke = Brushes.OrangeRed, StrokeThickness = 2 } });
            foreach (var p in points)
            {
                var marker = new CustomMarker(Pt(p.Pos), $"序号 {p.Sn}") { Tag = p };
                marker.MouseDown += (s, e) => { if (_mEditable && e.ChangedButton == MouseButton.Left) { _mDragged = marker; e.Handled = true; } };
                layer.Markers.Add(marker);
            }
            _mEditable = editable;
        }

        public bool IsEditableMarkers() => _mEditable;

        /// <summary> The free line's points follow the mouse while pressed; the map does not pan meanwhile. </summary>
        public void MakeMarkersEditable()
        {
            if (_mFreeLine != null)
                DrawPlanFreeLine(_mFreeLine, true);
            CanDragMap = false;
        }

        /// <summary> Ends the dragging: each point (and its node) keeps where it was put. </summary>
        public void FinishMarkerEdit()
        {
            _mEditable = false;
            CanDragMap = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_mDragged == null || e.LeftButton != MouseButtonState.Pressed)
                return;
            var p = e.GetPosition(this);
            _mDragged.Position = FromLocalToLatLng((int)p.X, (int)p.Y);
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            if (_mDragged == null)
                return;
            var cmd = (TaskCmd)_mDragged.Tag;
            var index = _mFreeLine.FreeNodes.IndexOf(cmd.Pos);
            cmd.Pos = new AbsPos(_mDragged.Position.Lng, _mDragged.Position.Lat, cmd.Pos.Alt);
            if (index >= 0)
                _mFreeLine.FreeNodes[index] = cmd.Pos;
            _mDragged = null;
            DrawPlanFreeLine(_mFreeLine, _mEditable);
        }

        private static PointLatLng Pt(Component.GIS.AbsPos p) => new PointLatLng(p.Lat, p.Lng);
    }
}
