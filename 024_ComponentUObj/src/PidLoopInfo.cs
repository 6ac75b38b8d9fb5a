/*
 * Plain data holder for one PID loop: its name and eight float settings, all set and read freely,
 * with no checks between them.
 */
namespace Component.UObj
{
    /// <summary>
    /// Gains and limits of one PID loop.
    /// </summary>
    public class PidLoopInfo
    {
        public string Name { get; set; }
        public float Kp { get; set; }
        public float Ki { get; set; }
        public float Kd { get; set; }
        public float Kff { get; set; }
        public float Cutoff { get; set; }
        public float ILimit { get; set; }
        public float Max { get; set; }
        public float Min { get; set; }
    }
}
