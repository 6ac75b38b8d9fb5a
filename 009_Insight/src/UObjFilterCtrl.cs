using System.Windows;
using System.Windows.Controls;

namespace Insight
{
    /// <summary>
    /// The grid's filter: a name (empty for all), and whether it matches the alias, alarm fields
    /// only, editable fields only. Every change raises FilterEvent.
    /// </summary>
    public class UObjFilterCtrl : UserControl
    {
        public delegate void FilterHandler(string name);

        private readonly TextBox _mName = new TextBox { Width = 120 };
        private readonly CheckBox _mSubMatch = new CheckBox { Content = "别名" };
        private readonly CheckBox _mAlmOnly = new CheckBox { Content = "仅告警" };
        private readonly CheckBox _mEditOnly = new CheckBox { Content = "仅可编辑" };

        public event FilterHandler FilterEvent;

        public UObjFilterCtrl()
        {
            Content = new StackPanel { Orientation = Orientation.Horizontal, Children = { _mName, _mSubMatch, _mAlmOnly, _mEditOnly } };
            _mName.TextChanged += (s, e) => OnChanged();
            foreach (var box in new[] { _mSubMatch, _mAlmOnly, _mEditOnly })
                box.Click += (s, e) => OnChanged();
        }

        public bool IsSubMatch => _mSubMatch.IsChecked == true;

        public bool IsAlmOnly => _mAlmOnly.IsChecked == true;

        public bool IsEditOnly => _mEditOnly.IsChecked == true;

        private void OnChanged() => FilterEvent?.Invoke(_mName.Text.Length == 0 ? null : _mName.Text);
    }
}
