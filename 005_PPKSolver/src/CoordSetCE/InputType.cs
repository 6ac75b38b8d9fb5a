namespace CoordInterface
{
    /// <summary>What a coordinate box holds and shows: latitude/longitude in radians shown as d:mm:ss or as radians, or a Cartesian value.</summary>
    public enum InputType
    {
        Lat_DMS,
        Lon_DMS,
        Lat_Rad,
        Lon_Rad,
        CartX,
        CartY
    }
}
