using GMap.NET.WindowsPresentation;

namespace Planner.MapTools
{
    /// <summary>
    /// The planner's map as the select tool sees it: the map, the layer with the point markers it
    /// highlights, and the z-order a highlighted marker takes.
    /// </summary>
    public class GeoUiHelper
    {
        public static GeoUiHelper Instance { get; } = new GeoUiHelper();

        public GMapControl MapCtrl => TaskPlanControl.GridMapCtrl;

        public GMapOverlay AllMarkerOverlay { get; } = new GMapOverlay { Id = "Points" };

        public int MaxMarkerZIndex => 10000;
    }
}
