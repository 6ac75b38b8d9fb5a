/*
 * Lets the user pick one PlanCombine from a list by double-clicking it, and returns the choice
 * through SelPlanCombine and a true DialogResult.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Component.Survey;
using Component.UAV;
using MahApps.Metro.Controls;

namespace Planner
{
    /// <summary>
    /// WinCombineSelect.xaml 的交互逻辑
    /// </summary>
    public partial class WinCombineSelect : MetroWindow
    {
        #region 属性

        /// <summary>
        /// Set only on double-click. It is null if the selected item is not a PlanCombine.
        /// </summary>
        public PlanCombine SelPlanCombine;
        #endregion

        #region 构造函数
        /// <inheritdoc />
        public WinCombineSelect(List<PlanCombine> planCombines)
        {
            InitializeComponent();
            //加载组合下的质论组合作业
            GridCtrl.ItemsSource = planCombines;
            // Preselects the first entry. An empty list leaves nothing selected.
            GridCtrl.SelectedIndex = 0;

        }
        #endregion

        #region 内部方法

        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SelPlanCombine = GridCtrl.SelectedItem as PlanCombine;
            // Setting DialogResult requires the window to have been opened with ShowDialog, which
            // then returns true.
            this.DialogResult = true;
            this.Close();
        }

        #endregion
    }
}
