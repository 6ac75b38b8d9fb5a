// Stand-in for SciChart (SciChart.Charting.Visuals.SciChartSurface): keeps its axes, modifier and
// series with their data series; it renders nothing.
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SciChart.Charting.ChartModifiers;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.RenderableSeries;

namespace SciChart.Charting.Visuals
{
    public class SciChartSurface : Control
    {
        public AxisCollection XAxes { get; } = new AxisCollection();

        public AxisCollection YAxes { get; } = new AxisCollection();

        /// <summary>The first X axis; setting it leaves it the only one.</summary>
        public AxisBase XAxis
        {
            get => XAxes.FirstOrDefault();
            set
            {
                XAxes.Clear();
                XAxes.Add(value);
            }
        }

        public ChartModifierBase ChartModifier { get; set; }

        public ObservableCollection<IRenderableSeries> RenderableSeries { get; } =
            new ObservableCollection<IRenderableSeries>();

        public Visibility LegendVisibility { get; set; }
    }
}
