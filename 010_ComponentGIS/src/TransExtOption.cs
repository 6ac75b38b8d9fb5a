namespace Component.GIS
{
    /// <summary>
    /// How a route line is lengthened at its ends by its ExtSpan.
    /// </summary>
    public enum TransExtOption
    {
        None = 0,       //不延长
        PreExtend = 1,  //起点外延
        OutExtend = 2,  //终点外延
        DistExtend = 3, //两端外延
        SrcExtend = 4,  //终点距起点ExtSpan
        NotAdjust = 5,  //不调整
    }
}
