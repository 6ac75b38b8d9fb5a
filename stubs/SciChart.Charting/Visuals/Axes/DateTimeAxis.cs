// Stand-in for SciChart (SciChart.Charting.Visuals.Axes.DateTimeAxis): an axis of dates and times,
// showing today until its range is set.
using System;
using SciChart.Data.Model;

namespace SciChart.Charting.Visuals.Axes
{
    public class DateTimeAxis : AxisBase
    {
        public DateTimeAxis()
        {
            VisibleRange = new DateRange(DateTime.Today, DateTime.Today.AddDays(1));
        }
    }
}
