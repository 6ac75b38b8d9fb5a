using System.Windows.Controls;
using System.Windows.Media;

namespace Planner.MapTools
{
    /// <summary> A picture on the map layer (a handle the mouse acts on). </summary>
    public class PictureMarker : Image
    {
        public PictureMarker(ImageSource source)
        {
            Source = source;
            Width = 24;
            Height = 24;
        }
    }
}
