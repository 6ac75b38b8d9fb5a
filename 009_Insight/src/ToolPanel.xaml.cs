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
            ViewCtrller.FieldAddedEvent += OnFieldAddEvent;
        }

        private void OnFieldAddEvent(WatchedItem item)
        {
            WatchList?.Add(item);
            CbxWatchItem.Items.Add(item.FieldName);
        }

        private void OnFieldClearEvent()
        {
            WatchList?.Clear();
            CbxWatchItem.Items.Clear();
        }

        private void BtnSet_Click(object sender, RoutedEventArgs e)
        {
            ViewCtrller.Set(CbxWatchItem.SelectedItem, EdtScale.Value ?? 1, EdtOffset.Value ?? 0);
        }

        private void BtnReSet_Click(object sender, RoutedEventArgs e)
        {
            ViewCtrller.ChartClear();
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new SaveFileDialog { Filter = "Xml|*.xml" };
            if (dlg.ShowDialog() == true)
                ViewCtrller.SaveSetting(dlg.FileName);
        }

        private void BtnLoad_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new OpenFileDialog { Filter = "Xml|*.xml" };
            if (dlg.ShowDialog() != true) return;
            try
            {
                ViewCtrller.LoadSetting(dlg.FileName);
                CbxWatchItem_SelectionChanged(sender, null);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "Load");
            }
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
            var item = ViewCtrller.Find(CbxWatchItem.SelectedItem);
            if (item == null) return;
            EdtScale.Value = item.Scale;
            EdtOffset.Value = item.Offset;
        }
    }
}
