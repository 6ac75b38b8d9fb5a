// Stand-in for MahApps.Metro (MahApps.Metro.Controls.MetroAnimatedSingleRowTabControl): a plain
// TabControl, without the page-change animation.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class MetroAnimatedSingleRowTabControl : TabControl
    {
    }
}
