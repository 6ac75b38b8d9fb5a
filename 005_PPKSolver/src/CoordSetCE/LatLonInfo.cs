namespace CoordInterface
{
    /// <summary>How a coordinate box shows its value.</summary>
    public class LatLonInfo
    {
        public InputType InputType { get; set; }
    }
}
