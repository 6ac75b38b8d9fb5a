// Stand-in for SciChart (SciChart.Charting.Visuals.Events.SelectedRangeChangedEventArgs): the range
// a scrollbar now selects.
using System;
using SciChart.Data.Model;

namespace SciChart.Charting.Visuals.Events
{
    public class SelectedRangeChangedEventArgs : EventArgs
    {
        public SelectedRangeChangedEventArgs(IRange selectedRange)
        {
            SelectedRange = selectedRange;
        }

        public IRange SelectedRange { get; }
    }
}
