using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GMap.NET;
using GMap.NET.WindowsPresentation;

namespace Planner.MapTools
{
    /// <summary>
    /// A named point on the map, drawn as a dot with a tool tip (closed until selected). Presses
    /// and the mouse entering or leaving the dot come with the marker as sender.
    /// </summary>
    public class CustomMarker : GMapMarker
    {
        public CustomMarker(PointLatLng pos, string name) : base(pos)
        {
            Name = name;
            var dot = new System.Windows.Shapes.Ellipse
            {
                Width = 10,
                Height = 10,
                Fill = new SolidColorBrush(Color.FromArgb(200, 255, 202, 40)),
                Stroke = new SolidColorBrush(Color.FromArgb(255, 255, 202, 40)),
                ToolTip = new ToolTip { Visibility = Visibility.Collapsed },
            };
            dot.MouseDown += (s, e) => MouseDown?.Invoke(this, e);
            dot.MouseEnter += (s, e) => MouseEnter?.Invoke(this, e);
            dot.MouseLeave += (s, e) => MouseLeave?.Invoke(this, e);
            Shape = dot;
            Offset = new Point(-5, -5);
        }

        public string Name { get; }

        public event MouseButtonEventHandler MouseDown;
        public event MouseEventHandler MouseEnter;
        public event MouseEventHandler MouseLeave;
    }
}
