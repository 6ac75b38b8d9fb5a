using System.Linq;
using System.Windows.Media;
using System.Windows.Shapes;
using Component.Survey;
using GMap.NET;
using GMap.NET.WindowsPresentation;

namespace Planner.MapLayers
{
    /// <summary> A region (or a piece of one) drawn on the map: its outline and a label at its middle. </summary>
    public static class RegionShape
    {
        public static GMapPolygon ToPolygon(this PlanRegion region) =>
            new GMapPolygon(region.Points.Select(p => p.InWhitchGis()).Select(p => (PointLatLng)p))
            {
                Shape = new Path { Stroke = Brushes.OrangeRed, StrokeThickness = 2, Fill = new SolidColorBrush(Color.FromArgb(48, 255, 69, 0)) }
            };

        public static GMapMarker ToMarker(this PlanRegion region) =>
            new GMapMarker(new PointLatLng(region.Points.Average(p => p.X), region.Points.Average(p => p.Y)))
            {
                Shape = new AngleMark { Text = $"{region.Points.Count} 点" }
            };
    }
}
