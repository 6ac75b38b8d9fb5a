/*
 * Shows the given worksheets' names in a grid for the user to tick, and on OK shrinks the caller's
 * own list in place to the ticked names before closing with DialogResult true. Cancel closes with
 * DialogResult false. Sheets are matched by Name, so sheets sharing a name are kept or dropped
 * together.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MahApps.Metro.Controls;

namespace CCIndex
{
    /// <summary>
    /// WorkSheetSelectForm.xaml 的交互逻辑
    /// </summary>
    public partial class WorkSheetSelectForm
    {
        private readonly List<WorkSheetInfo> _mPl;

        private readonly List<ShowSheetInfo> _mSl;
        public List<WorkSheetInfo> PosWorkSheetList;

        public WorkSheetSelectForm(List<WorkSheetInfo> posFileList)
        {
            InitializeComponent();
            PosWorkSheetList = posFileList;
            // The grid binds to _mSl, a separate list holding only the names, so ticks are
            // recorded in its MFlag and not on WorkSheetInfo.
            DgvSheetList.ItemsSource = _mSl = (from x in posFileList
                                               select new ShowSheetInfo
                                               {
                                                   Name = x.Name
                                               }).ToList();
        }

        private void MetroWindowLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void BtnOkOnClick(object sender, RoutedEventArgs e)
        {
            var list = (from x in _mSl
                        where x.MFlag
                        select x.Name).ToList();
            // With nothing ticked, the user gets a message and the dialog stays open.
            if (list != null && list.Count != 0)
            {
                DialogResult = true;
                // The ticked sheets are kept; every other sheet is removed.
                PosWorkSheetList.RemoveAll(p => !list.Contains(p.Name));
            }
            else
            {
                MetroMessageBox.Show("请勾选需要导入的文件！");
            }
        }

        private void BtnNoOnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
