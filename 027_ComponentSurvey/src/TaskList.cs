using System.Collections.Generic;
using System.Linq;
using Component.GIS;

namespace Component.Survey
{
    public static class TaskList
    {
        /// <summary>
        /// Mean of the tasks' last used centres; null when no task has one.
        /// </summary>
        public static AbsPos GetCenter(IEnumerable<PlanTask> tasks)
        {
            var pts = tasks?.Select(t => t.Center).Where(c => c != null).ToList();
            if (pts == null || pts.Count == 0)
                return null;
            return new AbsPos(pts.Average(p => p.Lng), pts.Average(p => p.Lat), pts.Average(p => p.Alt));
        }
    }
}
