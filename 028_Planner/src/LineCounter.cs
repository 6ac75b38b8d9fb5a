using Component.Survey;

namespace Planner
{
    /// <summary>
    /// Size of the pose solution a setting asks for: its lines, and the solving time of a line.
    /// </summary>
    public static class LineCounter
    {
        /// <summary>
        /// Seconds the pose solution takes for one line.
        /// </summary>
        public const int SecondsPerLine = 15;

        public static void CountLine(PlanSetting setting, out int lineCount)
        {
            lineCount = setting.TaskSet.StripeNum;
        }

        public static void CalculateTaskTime(PlanSetting setting, out int seconds)
        {
            seconds = SecondsPerLine;
        }
    }
}
