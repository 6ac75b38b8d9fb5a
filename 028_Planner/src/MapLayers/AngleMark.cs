using System.Windows.Controls;
using System.Windows.Media;

namespace Planner.MapLayers
{
    /// <summary> A label on the map, turned by RotateValue degrees. </summary>
    public class AngleMark : TextBlock
    {
        public AngleMark()
        {
            Background = new SolidColorBrush(Color.FromArgb(200, 255, 255, 255));
            Padding = new System.Windows.Thickness(2, 0, 2, 0);
        }

        public double RotateValue
        {
            get => (RenderTransform as RotateTransform)?.Angle ?? 0;
            set => RenderTransform = new RotateTransform(value);
        }
    }
}
