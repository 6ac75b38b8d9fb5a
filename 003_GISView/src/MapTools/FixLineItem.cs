using GMap.NET;

namespace GISView.MapTools
{
    /// <summary>
    /// The approach line of a fixed landing point.
    /// </summary>
    public class FixLineItem : LineItem
    {
        public FixLineItem(Line line, PointLatLng location, double startWPAlt) : base(line, location, startWPAlt)
        {
        }
    }
}
