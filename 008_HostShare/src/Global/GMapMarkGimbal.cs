using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace HostShare.Global
{
    /// <summary>
    /// The shape of a gimbal's target: a ring with a dot.
    /// </summary>
    public class GMapMarkGimbal : Grid
    {
        public GMapMarkGimbal()
        {
            Width = Height = 16;
            Children.Add(new Ellipse { Stroke = Brushes.OrangeRed, StrokeThickness = 2 });
            Children.Add(new Ellipse { Width = 4, Height = 4, Fill = Brushes.OrangeRed });
        }
    }
}
