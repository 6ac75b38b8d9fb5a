// Stand-in for SciChart (SciChart.Charting.ChartModifiers.ModifierGroup): holds several modifiers
// as a chart's one modifier.
using System.Collections.ObjectModel;
using System.Windows.Markup;

namespace SciChart.Charting.ChartModifiers
{
    [ContentProperty(nameof(ChildModifiers))]
    public class ModifierGroup : ChartModifierBase
    {
        public ObservableCollection<ChartModifierBase> ChildModifiers { get; } =
            new ObservableCollection<ChartModifierBase>();
    }
}
