using System.Collections.Generic;

namespace Component.Survey
{
    /// <summary>
    /// A line on which spraying was recorded, with its place in the task's line order.
    /// </summary>
    public class SprayRecord
    {
        public TaskLine Parent { get; }

        public KeyValuePair<int, TaskLine> record { get; }

        public SprayRecord(TaskLine parent, int index)
        {
            Parent = parent;
            record = new KeyValuePair<int, TaskLine>(index, parent);
        }
    }
}
