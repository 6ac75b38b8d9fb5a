// Stand-in for SciChart (SciChart.Charting.Visuals.RenderableSeries.FastLineRenderableSeries): the
// look of a line series and the axes it belongs to; it draws nothing.
using System.Windows.Media;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.PointMarkers;
using SciChart.Data.Numerics;

namespace SciChart.Charting.Visuals.RenderableSeries
{
    public class FastLineRenderableSeries : IRenderableSeries
    {
        public IDataSeries DataSeries { get; set; }

        /// <summary>Id of the X axis the series is drawn on.</summary>
        public string XAxisId { get; set; } = "DefaultAxisId";

        /// <summary>Id of the Y axis the series is drawn on.</summary>
        public string YAxisId { get; set; } = "DefaultAxisId";

        public Color Stroke { get; set; }

        public int StrokeThickness { get; set; } = 1;

        public EllipsePointMarker PointMarker { get; set; }

        public RolloverMarkerSettings RolloverMarkerSettings { get; } = new RolloverMarkerSettings();

        public ResamplingMode ResamplingMode { get; set; }
    }
}
