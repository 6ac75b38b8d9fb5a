namespace Component.GIS
{
    /// <summary>
    /// Asks the map to draw a GeoTIFF overlay; file is the TiffData, isPosition moves the view onto it.
    /// </summary>
    public delegate void RenderHandler(object file, bool isPosition);
}
