using System.Collections.Generic;
using System.Linq;
using Component.GIS;
using Component.Survey;

namespace Planner
{
    /// <summary>
    /// The route of the task shown on the map.
    /// </summary>
    public class TaskRoutes
    {
        public PlanTask Task { get; }

        public RouteShape shape;

        public TaskRoutes(PlanTask task)
        {
            Task = task;
            shape = new RouteShape(task.TaskLines.SelectMany(l => new[] { l.StartPos, l.EndPos }));
        }
    }

    /// <summary>
    /// The end points of a route's lines.
    /// </summary>
    public class RouteShape
    {
        private readonly List<AbsPos> _mPoints;

        public RouteShape(IEnumerable<AbsPos> points)
        {
            _mPoints = points.ToList();
        }

        /// <summary>
        /// The take-off presets: the northmost (A), southmost (B), westmost (C) and eastmost (D)
        /// line end, each a new point (null for a route without lines).
        /// </summary>
        public BoundaryPoints GetBoundaryPoints()
        {
            AbsPos Copy(AbsPos p) => p == null ? null : new AbsPos(p.Lng, p.Lat, p.Alt);
            return new BoundaryPoints
            {
                StartPosA = Copy(_mPoints.OrderByDescending(p => p.Lat).FirstOrDefault()),
                StartPosB = Copy(_mPoints.OrderBy(p => p.Lat).FirstOrDefault()),
                StartPosC = Copy(_mPoints.OrderBy(p => p.Lng).FirstOrDefault()),
                StartPosD = Copy(_mPoints.OrderByDescending(p => p.Lng).FirstOrDefault())
            };
        }
    }

    public class BoundaryPoints
    {
        public AbsPos StartPosA { get; set; }
        public AbsPos StartPosB { get; set; }
        public AbsPos StartPosC { get; set; }
        public AbsPos StartPosD { get; set; }
    }
}
