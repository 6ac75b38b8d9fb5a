using System.Windows;
using System.Windows.Media;

namespace Planner.Properties
{
    /// <summary>
    /// The planner's pictures: Rectify, the handle that turns the split mesh (a ring with an arrow).
    /// </summary>
    public static class Resources
    {
        public static ImageSource Rectify
        {
            get
            {
                var ring = new GeometryDrawing(null, new Pen(Brushes.DodgerBlue, 2), Geometry.Parse("M 12,2 A 10,10 0 1 1 2,12"));
                var arrow = new GeometryDrawing(Brushes.DodgerBlue, null, Geometry.Parse("M 12,-2 L 17,2 L 12,6 Z"));
                var image = new DrawingImage(new DrawingGroup { Children = { ring, arrow } });
                image.Freeze();
                return image;
            }
        }
    }
}
