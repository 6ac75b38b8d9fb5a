namespace Component.GIS
{
    /// <summary>Raised with the GIS adapter that became ready or must be reset.</summary>
    public delegate void GISAdapterHandler(IGISAdapter adapter);

    /// <summary>
    /// A map view that shows marks. Callers hand it their mark admins and single marks to draw,
    /// and take them back when they detach.
    /// </summary>
    public interface IGISAdapter
    {
        void AddMarkAdmin(MarkAdmin admin);
        void AddMarkAdmin(MarkItem item);
        void DelMarkAdmin(MarkAdmin admin);
        void DelMarkAdmin(MarkItem item);
    }
}
