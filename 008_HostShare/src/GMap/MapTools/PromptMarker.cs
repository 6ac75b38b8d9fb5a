using GMap.NET;
using GMap.NET.WindowsPresentation;
using System.Windows.Controls;

namespace HostShare.GMap.MapTools
{
    /// <summary>
    /// A text prompt pinned to a map position.
    /// </summary>
    public class PromptMarker : GMapMarker
    {
        public PromptMarker(PointLatLng pos, string text) : base(pos)
        {
            Shape = new TextBlock { Text = text };
        }
    }
}
