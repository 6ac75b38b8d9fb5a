namespace GISView
{
    /// <summary>
    /// The map panel and its model, for the screens it opens.
    /// </summary>
    public static class GisView
    {
        public static MapPanelControl MyGisView { get; set; }

        public static MyGisViewModel MyGisViewModel { get; } = new MyGisViewModel();
    }
}
