using GMap.NET.WindowsPresentation;

namespace HostShare.Global
{
    /// <summary>
    /// The main map's layers: Markers holds the routes and regions drawn from mark admins.
    /// </summary>
    public class MapLayer
    {
        public MapLayer()
        {
        }

        /// <summary>
        /// The layers of the map control; its overlays get Markers.
        /// </summary>
        public MapLayer(GMapControl map)
        {
            map.Overlays.Add(Markers);
        }

        public GMapOverlay Markers { get; } = new GMapOverlay { Id = "Markers" };
    }
}
