namespace CoordInterface
{
    /// <summary>The kind of height a coordinate box refers to.</summary>
    public class HeightInfo
    {
        public HeightInputType InputType { get; set; }
    }
}
