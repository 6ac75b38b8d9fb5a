using System.Collections.Generic;
using Component.Survey;

namespace Planner.MapLayers
{
    /// <summary>
    /// The points the cutter's anchor set, in the order set (a point's Id is its place here).
    /// Null is the Index of a point that belongs to no outline.
    /// </summary>
    public class StudyPointHelper
    {
        public readonly int Null = -1;

        public List<PlanPoint> Points { get; } = new List<PlanPoint>();

        public void Add(StudyPoint point) => Points.Add(new PlanPoint(point));

        public void Clear() => Points.Clear();
    }
}
