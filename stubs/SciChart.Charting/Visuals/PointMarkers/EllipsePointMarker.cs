// Stand-in for SciChart (SciChart.Charting.Visuals.PointMarkers.EllipsePointMarker): the size and
// colours of the dot marking each data point.
using System.Windows.Media;

namespace SciChart.Charting.Visuals.PointMarkers
{
    public class EllipsePointMarker
    {
        public double Width { get; set; }

        public double Height { get; set; }

        public Color Fill { get; set; }

        public Color Stroke { get; set; }
    }
}
