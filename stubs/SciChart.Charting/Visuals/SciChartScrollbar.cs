// Stand-in for SciChart (SciChart.Charting.Visuals.SciChartScrollbar): follows its axis and reports
// each change of the axis's visible range as a change of the selected range; it draws no bar.
using System;
using System.Windows;
using System.Windows.Controls;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.Events;

namespace SciChart.Charting.Visuals
{
    public class SciChartScrollbar : Control
    {
        public static readonly DependencyProperty AxisProperty = DependencyProperty.Register(
            nameof(Axis), typeof(AxisBase), typeof(SciChartScrollbar), new PropertyMetadata(null, OnAxisChanged));

        public AxisBase Axis
        {
            get => (AxisBase)GetValue(AxisProperty);
            set => SetValue(AxisProperty, value);
        }

        public event EventHandler<SelectedRangeChangedEventArgs> SelectedRangeChanged;

        private static void OnAxisChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var scrollbar = (SciChartScrollbar)d;
            if (e.OldValue is AxisBase oldAxis) oldAxis.VisibleRangeChanged -= scrollbar.OnVisibleRangeChanged;
            if (e.NewValue is AxisBase newAxis) newAxis.VisibleRangeChanged += scrollbar.OnVisibleRangeChanged;
        }

        private void OnVisibleRangeChanged(object sender, EventArgs e)
        {
            SelectedRangeChanged?.Invoke(this, new SelectedRangeChangedEventArgs());
        }
    }
}
