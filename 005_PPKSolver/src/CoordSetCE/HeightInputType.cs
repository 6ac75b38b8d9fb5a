namespace CoordInterface
{
    /// <summary>Kind of height a coordinate box refers to: ellipsoidal, normal or orthometric.</summary>
    public enum HeightInputType
    {
        Ellipsed,
        Normal,
        Orthometric
    }
}
