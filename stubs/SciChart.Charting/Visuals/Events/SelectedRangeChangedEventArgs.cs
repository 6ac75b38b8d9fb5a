// Stand-in for SciChart (SciChart.Charting.Visuals.Events.SelectedRangeChangedEventArgs): a scrollbar's
// range changed.
using System;

namespace SciChart.Charting.Visuals.Events
{
    public class SelectedRangeChangedEventArgs : EventArgs
    {
    }
}
