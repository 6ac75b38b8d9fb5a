namespace HostShare.GMap.MapUtils
{
    /// <summary>
    /// A navigation point of a free line: its line, its number, whether it is flown (LineState 1)
    /// and where it is on the local grid (m).
    /// </summary>
    public class PlanPmNav
    {
        public int LineNo { get; set; }

        public int ID { get; set; }

        public int LineState { get; set; }

        public int X { get; set; }

        public int Y { get; set; }
    }
}
