using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GMap.NET.WindowsPresentation;

namespace HostShare.GMap.MapTools
{
    /// <summary>
    /// The shape of one ruler point: a dot and a label with the distance from the first point
    /// along the measured route.
    /// </summary>
    public class RulerTip : Canvas
    {
        private readonly GMapRoute _mRoute;
        private readonly GMapMarker _mMarker;

        public TextBlock Lab { get; } = new TextBlock { Background = Brushes.White, Padding = new Thickness(2, 0, 2, 0) };

        public RulerTip(TtBase map, BaseTool tool, GMapRoute route, GMapMarker marker)
        {
            _mRoute = route;
            _mMarker = marker;
            // The tool's own markers carry the tool, so they can be told from the map's others.
            marker.Tag = tool;
            Children.Add(new System.Windows.Shapes.Ellipse { Width = 8, Height = 8, Fill = Brushes.Gold, Margin = new Thickness(-4, -4, 0, 0) });
            Children.Add(Lab);
            OnApply();
        }

        /// <summary>
        /// Shows the route's length up to this point, e.g. "523.4 m" or "1.250 km".
        /// </summary>
        public void OnApply()
        {
            int idx = _mRoute.Points.LastIndexOf(_mMarker.Position);
            double km = 0;
            for (int i = 1; i <= idx; i++)
                km += global::GMap.NET.Projections.MercatorProjection.Instance.GetDistance(_mRoute.Points[i - 1], _mRoute.Points[i]);
            Lab.Text = km < 1 ? $"{km * 1000:F1} m" : $"{km:F3} km";
        }
    }
}
