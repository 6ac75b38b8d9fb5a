using System.Collections.Generic;
using System.Linq;
using Component.GIS;
using GMap.NET;
using GMap.NET.WindowsPresentation;

namespace Planner.MapLayers
{
    /// <summary>
    /// An aircraft's route as the cutter edits it: its task points as planned and as flown
    /// (TaskPoints_Real, X longitude and Y latitude), and its planned flight time.
    /// </summary>
    public class UavRoute
    {
        public UavPlan UAV { get; } = new UavPlan();

        public List<TaskPoint> TaskPoints_Real { get; } = new List<TaskPoint>();

        public List<PointLatLng> GetPointsLatLng() => TaskPoints_Real.Select(p => new PointLatLng(p.Y, p.X)).ToList();
    }

    public class UavPlan
    {
        /// <summary> Planned flight time (s). </summary>
        public double PlanTotalTime { get; set; }
    }

    /// <summary> A point of a route (X longitude, Y latitude). </summary>
    public class TaskPoint
    {
        public TaskPoint(UTMPos pos)
        {
            X = pos.Y;
            Y = pos.X;
        }

        public double X { get; }
        public double Y { get; }
    }

    /// <summary> An aircraft on the map with the task points of its route. </summary>
    public class UavMarker : GMapMarker
    {
        public UavMarker(PointLatLng pos) : base(pos)
        {
        }

        public List<UTMPos> TaskPoints { get; } = new List<UTMPos>();
    }

    /// <summary> The aircraft on the map, found by their marker. </summary>
    public class UavMarkers : List<UavMarker>
    {
        public int IndexOf(GMapMarker marker) => FindIndex(u => u == marker);
    }

    public static class TaskPointList
    {
        /// <summary> Length of the route (m). </summary>
        public static double GetTotalDistance(this List<TaskPoint> points) =>
            points.Zip(points.Skip(1), (a, b) => GMap.NET.Projections.MercatorProjection.Instance.GetDistance(new PointLatLng(a.Y, a.X), new PointLatLng(b.Y, b.X)) * 1000).Sum();
    }
}
