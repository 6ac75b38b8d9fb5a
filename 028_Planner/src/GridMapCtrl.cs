using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Shapes;
using Component.Survey;
using GMap.NET;
using GMap.NET.WindowsPresentation;
using Planner.MapTools;

namespace Planner
{
    /// <summary>
    /// The planner's map: draws the selected task's lines and its take-off point, and picks a
    /// take-off point with the SetLandPosTool.
    /// </summary>
    public class GridMapCtrl : GMapControl
    {
        private readonly SetLandPosTool _mLandTool = new SetLandPosTool();
        private bool _mSelecting;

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

        private static PointLatLng Pt(Component.GIS.AbsPos p) => new PointLatLng(p.Lat, p.Lng);
    }
}
