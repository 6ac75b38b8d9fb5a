/*
 * Code-behind for the watch panel; it only loads the XAML-defined layout.
 */
using Component.UAV;
using System.Windows;
using System.Windows.Controls;

namespace Insight
{
    /// <summary>
    /// WatchCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class WatchCtrl : UserControl
    {
        public WatchCtrl()
        {
            InitializeComponent();
        }
    }
}
