namespace Component.Survey
{
    /// <summary>
    /// A numbered point of a region's outline, or one the cutter set (Index: its place in the
    /// outline, or the helper's null value). X is the latitude and Y the longitude (degrees), the
    /// plane the region cutter works in.
    /// </summary>
    public class StudyPoint
    {
        public int Id { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public int Index { get; set; }
    }
}
