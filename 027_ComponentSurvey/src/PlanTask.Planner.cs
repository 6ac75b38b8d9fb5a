using System.Collections.Generic;
using System.Linq;
using Component.GIS;

namespace Component.Survey
{
    /// <summary>
    /// What the route planner reads from a task: its number, kind and exposure points, and a
    /// regeneration from the current settings.
    /// </summary>
    public partial class PlanTask
    {
        /// <summary>
        /// 1-based place in its area, counted from the area's StartNo; 0 without an area.
        /// </summary>
        public int Number => Parent?.Tasks == null ? 0 : Parent.StartNo + Parent.Tasks.IndexOf(this) + 1;

        /// <summary>
        /// 1: a flight task. (The planner's landing tasks, 2, are not part of this model.)
        /// </summary>
        public int TaskType => 1;

        /// <summary>
        /// The exposure points of each line, in flight order; null before the lines are generated.
        /// </summary>
        public List<List<AbsPos>> Poses => TaskLines?.Select(l => l.Vers.Select(v => v.Pos).ToList()).ToList();

        /// <summary>
        /// Builds the task lines again from Lines with the current settings (height, spacing, turns).
        /// </summary>
        public void GenTask()
        {
            TaskLines = null;
            AdjustLine(Lines.ToList());
        }
    }

    public partial class PlanContainer
    {
        /// <summary>
        /// Whether the area can be planned: it holds tasks and its settings pass CheckData.
        /// </summary>
        public bool IsCheck() => Tasks != null && Tasks.Count > 0 && Setting != null && Setting.CheckData();
    }
}
