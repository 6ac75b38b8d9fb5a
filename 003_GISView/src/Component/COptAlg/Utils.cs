using System.Collections.Generic;
using Component.Survey;
using GISView;

namespace Component.COptAlg
{
    /// <summary>
    /// The tasks handed to the route optimiser, by the track id it gave each.
    /// </summary>
    public static class Utils
    {
        private static readonly Dictionary<int, PlanTask> Tasks = new Dictionary<int, PlanTask>();
        private static int _mNextId = 1;

        public static bool HasTask(int flightTrackId)
        {
            lock (Tasks) return Tasks.ContainsKey(flightTrackId);
        }

        public static void UpdateTask(PlanTask task)
        {
            lock (Tasks) Tasks[task.flightTrackId] = task;
        }

        public static int AddTask(PlanTask task)
        {
            lock (Tasks)
            {
                Tasks[_mNextId] = task;
                return _mNextId++;
            }
        }
    }
}
