/*
 * Lists the UAVs that match a plan setting and, once one is confirmed, finishes that setting and
 * opens a PlannerFrom for it. The constructor filters the UAV table through LoadData.
 * BtnConfirm_Click is reached by the button or by a double-click through Confirm. It adjusts the
 * PlanSetting on a worker thread, then returns to the UI thread to record a history link, show the
 * planner form and save the setting inside one transaction.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Component.Share;
using Component.UAV;
using Component.Survey;
using Component.Transact;
using MahApps.Metro.Controls;
using Newtonsoft.Json;
using ToastNotifications.Messages;

namespace Planner
{
    /// <summary>
    /// UavSelector.xaml 的交互逻辑
    /// </summary>
    public partial class UavSelector : MetroWindow
    {
        #region 属性

        /// <summary>
        /// Adjusted in place by BtnConfirm_Click before it is saved.
        /// </summary>
        private readonly PlanSetting _mSetting;
        private readonly bool _mIsFreeLine;
        private DataTable _mDt;
        /// <summary>
        /// Task default-setting node of the default UAV. LoadData fills it only when that UAV's row
        /// has the plan's UAV type.
        /// </summary>
        private System.Xml.XmlElement _mDefUav;

        #endregion

        #region 构造函数

        /// <inheritdoc />
        public UavSelector(PlanSetting setting, bool isFreeLine = false)
        {
            InitializeComponent();
            _mSetting = setting;
            _mIsFreeLine = isFreeLine;
            LoadData();
        }

        #endregion

        #region 内部方法

        private void LoadData()
        {
            _mDt = NormalThings.UavManager.GetAllUavInfo();
            // After RemoveAt the next row shifts into index i, so i-- makes the loop test it.
            // Example: rows [A of another type, B]: A is removed at i=0, i becomes -1, then the
            // loop moves it to 0, which is now B.
            for (var i = 0; i < _mDt.Rows.Count; i++)
            {
                if (_mDt.Rows[i]["UAVTYPE"].ToString() != _mSetting.UavMode)
                {
                    _mDt.Rows.RemoveAt(i);
                    i--;
                }
                else if (_mSetting.DefUavId == _mDt.Rows[i]["UAVID"].ToString())
                {
                    _mDefUav = NormalThings.UavManager.GetDefaultSetNode(_mSetting.DefUavId,
                        Component.UAV.Entity.DefaultSetType.Task);
                }
                else if (_mSetting.TaskSet.BootType == UAVBootType.Fixed &&
                         _mDt.Rows[i]["UAVID"].ToString() != _mSetting.DefUavId)
                {
                    // With a Fixed boot type, only the default UAV's row is kept. A matching row
                    // with any other id is dropped here.
                    _mDt.Rows.RemoveAt(i);
                    i--;
                }
            }

            GridCtrl.ItemsSource = _mDt.DefaultView;
            // No row left means nothing to choose, so the window warns and closes before any
            // selection is made.
            if (_mDt.Rows.Count == 0)
            {
                NormalThings.Toast.ShowMessage(new WarningMessage("未找到可用无人机！"));
                Close();
                return;
            }

            GridCtrl.SelectedIndex = 0;
        }

        private async void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Disabling the button also makes Confirm ignore further double-clicks while this
            // runs.
            BtnConfirm.IsEnabled = false;
            // Read on the UI thread, because WPF controls cannot be touched from the Task.Run
            // worker below.
            var selectedRow = GridCtrl.SelectedItem as DataRowView;
            await Task.Run(() =>
            {
                // Battery mode 2 sets up BatteryControl from the TPLink support command. A missing
                // command, or a missing link port for a free line, only produces a warning, and
                // planning goes on.
                if (_mSetting.BatteryMode == 2)
                {
                    var cmd = HostAgent.GetSupportCmd(Component.GIS.Entity.SupportCmdType.TPLink);
                    if (cmd == null)
                    {
                        Component.Share.NormalThings.Toast.ShowMessage(new WarningMessage("未配置禁用设备命令，将继续规划"));
                    }
                    else
                    {
                        NormalThings.BatteryControl = new BatteryControlHelper(cmd,
                            Component.Share.NormalThings.GpsManager);
                        if (_mIsFreeLine && string.IsNullOrEmpty(NormalThings.BatteryControl.LinkFromType))
                        {
                            Component.Share.NormalThings.Toast.ShowMessage(
                                new WarningMessage("无电起飞规划不能使用飞控切电，禁用设备也没有配置连接端口，将继续规划"));
                        }
                    }
                }

                if (_mSetting.ProcessType == WorkType.Oblique)
                {
                    _mSetting.GimbalPitchAngle = -90;
                    _mSetting.Datum = false;
                    _mSetting.Type = PICType.PGR;
                    // Computed before ObliqueGapMode is reset below, so gap mode 3 still yields
                    // 60.
                    _mSetting.RedundancyRate = _mSetting.ObliqueGapMode == 3 ? 60 : 20;
                    if (_mSetting.ObliqueGapMode == 1) //地面分辨率
                    {
                        _mSetting.ObliqueGapMode = 2; //重置为航线分辨率
                        // Both GSDs are replaced by their mean only when the mean exceeds either
                        // one by more than 0.1. Vertical 2.0 and Side 3.0 give 2.5 > 2.1, so both
                        // become 2.5. Vertical 2.0 and Side 2.1 give 2.05, which is not above 2.1
                        // or 2.2, so they stay unchanged.
                        var gsd = (_mSetting.VerticalGsd + _mSetting.SideGsd) / 2;
                        if (gsd > _mSetting.VerticalGsd + 0.1 || gsd > _mSetting.SideGsd + 0.1)
                        {
                            _mSetting.VerticalGsd = gsd;
                            _mSetting.SideGsd = gsd;
                        }
                    }
                    else if (_mSetting.ObliqueGapMode == 3) //地面覆盖宽度
                    {
                        _mSetting.ObliqueGapMode = 2; //重置为航线分辨率
                    }
                }

                // Only mapping and free-line work takes the chosen UAV's id. With no selected row,
                // DefUavId becomes null.
                if(_mSetting.ProcessType == WorkType.Mapping || _mSetting.ProcessType == WorkType.FreeLine)
                    _mSetting.DefUavId = selectedRow?["UAVID"].ToString();
                NormalThings.UaviManager.ReadWorkCache(_mSetting, true);
                // Dispatcher.Invoke runs the window and transaction work on the UI thread and
                // blocks the worker until it finishes.
                Dispatcher.Invoke(() =>
                {
                    // One upper-case GUID ties together the form's RowIndex, the history link
                    // record and form.LoadData.
                    var myRowIndex = Guid.NewGuid().ToString().ToUpper();
                    var form = new PlannerFrom();
                    // Failures while linking history are swallowed, so the planner form still
                    // opens.
                    try
                    {
                        var com = NormalThings.SerializeComponent(_mSetting);
                        var link = HistoryLink.GetHistoryLink(_mSetting);
                        com = link.LinkComponent(com);
                        HistoryLink.WriteHistoryLink(_mSetting, Guid.Parse(myRowIndex));
                    }
                    catch
                    {
                    }

                    form.RowIndex = myRowIndex;
                    // When editing, the new form is offset 20 pixels so it does not sit exactly
                    // over this window.
                    form.Left = _mSetting.IsEdit ? Left + 20 : Left;
                    form.Top = _mSetting.IsEdit ? Top + 20 : Top;
                    form.Owner = Owner;
                    try
                    {
                        form.Show();
                        // When OwnerWorkId is empty, the method returns right after the commit.
                        var addRefWork = _mSetting.OwnerWorkId == Guid.Empty;
                        // Save and form.LoadData share this transaction. A failure in either rolls
                        // both back, but the form shown above stays open.
                        NormalThings.TransactManager.BeginTransaction();
                        try
                        {
                            _mSetting.ClientId = NormalThings.ClientId;
                            _mSetting.HostId = NormalThings.HostId;
                            _mSetting.RequireId = NormalThings.RequireId;
                            _mSetting.Save();
                        }
                        catch (System.Exception exception)
                        {
                            // The toast's callback opens the log view when the message is acted
                            // on.
                            Component.Share.NormalThings.Toast.ShowMessage(new ErrorMessage(exception.Message),
                                m => NormalThings.GwLog.ShowLog(null));
                            NormalThings.TransactManager.RollbackTransaction();
                            return;
                        }

                        try
                        {
                            form.LoadData(myRowIndex, NormalThings.ClientId, NormalThings.HostId, NormalThings.RequireId,
                                false);
                            if (addRefWork)
                            {
                                NormalThings.TransactManager.CommitTransaction();
                                return;
                            }
                        }
                        catch (System.Exception exception)
                        {
                            Component.Share.NormalThings.Toast.ShowMessage(new ErrorMessage(exception.Message),
                                m => NormalThings.GwLog.ShowLog(null));
                            NormalThings.TransactManager.RollbackTransaction();
                            return;
                        }

                        try
                        {
                            // Reached only when OwnerWorkId is set. A failed commit is rolled back
                            // and reported the same way.
                            NormalThings.TransactManager.CommitTransaction();
                        }
                        catch (System.Exception exception)
                        {
                            Component.Share.NormalThings.Toast.ShowMessage(new ErrorMessage(exception.Message),
                                m => NormalThings.GwLog.ShowLog(null));
                            NormalThings.TransactManager.RollbackTransaction();
                        }
                    }
                    catch (Exception exception)
                    {
                        // Errors outside the transaction steps, such as from form.Show, are only
                        // written to the console.
                        Console.WriteLine(exception);
                    }
                });
            });
        }

        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Confirm();
        }

        private void Confirm()
        {
            // The IsEnabled check stops a double-click from starting a second confirmation while
            // one is running.
            if (BtnConfirm.IsEnabled)
                BtnConfirm_Click(BtnConfirm, new RoutedEventArgs());
        }

        #endregion
    }
}
