using GMap.NET.WindowsPresentation;

namespace HostShare.Global
{
    /// <summary>
    /// The tool that moves route points; its overlay holds the point marks.
    /// </summary>
    public class RoutePointMove
    {
        public static RoutePointMove Tool { get; } = new RoutePointMove();

        public GMapOverlay Overlay { get; } = new GMapOverlay { Id = "RoutePointMove" };
    }
}
