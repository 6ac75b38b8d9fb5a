// Stand-in for SciChart (SciChart.Charting.Visuals.Axes.AxisBase): an axis's id, alignment and
// visible range; it draws no ticks.
using System;
using System.Windows;
using SciChart.Data.Model;

namespace SciChart.Charting.Visuals.Axes
{
    public abstract class AxisBase : FrameworkElement
    {
        private IRange _visibleRange;

        /// <summary>Series pick the axis they are drawn on by this id.</summary>
        public string Id { get; set; } = "DefaultAxisId";

        public AxisAlignment AxisAlignment { get; set; }

        public IRange VisibleRange
        {
            get => _visibleRange;
            set
            {
                _visibleRange = value;
                VisibleRangeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal event EventHandler VisibleRangeChanged;
    }
}
