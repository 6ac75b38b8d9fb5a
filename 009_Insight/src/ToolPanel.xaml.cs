using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace Insight
{
    /// <summary>
    /// Interaction logic for ToolPanel.xaml
    /// </summary>
    public partial class ToolPanel : UserControl
    {
        public System.Collections.Generic.List<WatchedItem> WatchList;

        public ToolPanel()
        {

#if DEBUG
#else
            WatchList = new System.Collections.Generic.List<WatchedItem>();
#endif
            this.DataContext = this;
            InitializeComponent();
            ViewCtrller.FieldClearEvent += OnFieldClearEvent;
        }

        private void OnFieldAddEvent(WatchedItem item)
        {
        }

        private void OnFieldClearEvent()
        {
            WatchList?.Clear();
            CbxWatchItem.Items.Clear();
        }

        private void BtnSet_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BtnReSet_Click(object sender, RoutedEventArgs e)
        {
            ViewCtrller.ChartClear();
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {

        }

        private void BtnLoad_Click(object sender, RoutedEventArgs e)
        {
        }

        private void TextFilter_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            ViewCtrller.Filter(TextFilter.Text);
        }

        private void BtnUploadAll_Click(object sender, RoutedEventArgs e)
        {
            ViewCtrller.UploadAll();
        }

        private void CbxWatchItem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
