/*
 * A panel that sets the take-off point of the selected plan task. It listens to task and combine
 * selection events on TaskPlanControl, keeps the current task in _mCurTask, and fills the latitude
 * and longitude boxes from the task's LandPos. Preset buttons A to D copy a point from the route
 * boundary into LandPos. The Edit mode enables the boxes and map picking, and the boxes write back
 * into LandPos. _mIsChanged limits those writes: it is cleared on each task selection, and after a
 * write from the boxes or a preset click further writes from the boxes are ignored.
 */
using Component.GIS;
using Component.Share;
using Component.Survey;
using GMap.NET;
using MahApps.Metro.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using HostShare;
using HostShare.Service;
using Planner.MapTools;

namespace Planner
{
    /// <summary>
    /// TaskLandCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class TaskLandCtrl : UserControl
    {
        #region Constructors
        public TaskLandCtrl()
        {
            InitializeComponent();
            // Both selection events end in OnTaskSelectEvent, which refreshes the boxes and the
            // preset buttons.
            TaskPlanControl.TaskSelectEvent += OnTaskSelectEvent;
            TaskPlanControl.CombineSelectEvent += OnCombineSelectEvent;
            // A point picked on the map goes into the number boxes, which pass it on.
            SetLandPosTool.ChangeNumEvent += (lat, lng) =>
            {
                NumLat.Value = lat;
                NumLng.Value = lng;
            };
        }
        #endregion

        #region Fields
        /// <summary>
        /// Null means no task is shown; every handler returns early or clears the boxes in that
        /// case.
        /// </summary>
        private PlanTask _mCurTask = null;
        private bool _mIsChanged = false;      //是否变动
        /// <summary>
        /// Only compared in the Edit branch of OnStartPosBtnClick, where it picks between two ways
        /// of opening map selection.
        /// </summary>
        private StartPos _mOldStartPos;
        #endregion

        #region Event CallBack
        /// <summary>
        /// 航线参数
        /// </summary>
        private void OnCombineSelectEvent(PlanCombine c, PlanTask task)
        {
            try
            {
                // Stored before the null check, so a null task also clears the current task and
                // disables the panel.
                _mCurTask = task;
                if (task == null)
                    GridLand.IsEnabled = false;
                else
                {
                    GridLand.IsEnabled = true;
                    OnTaskSelectEvent(_mCurTask, true);
                }
            }
            catch (Exception ex)
            {
                // Any failure while switching tasks is logged with its exception and shown as a
                // warning, not rethrown.
                Warning(T._("出现未知错误"), ex);
            }
        }

        /// <summary>
        /// 每个航线参数
        /// </summary>
        private void OnTaskSelectEvent(PlanTask t, bool showSetting)
        {
            if (t == null) return;
            // Cleared first so that the refresh below can write into LandPos.
            _mIsChanged = false;

            #region 设置起飞点
            StartPos pos = t.Setting.StarPos;
            // This works on _mCurTask, not t; from TaskSelectEvent the two can differ.
            OnChangeBtnLandPosEvent();
            if (pos != StartPos.Edit)
            {
                // Edit has no button of its own, so the preset buttons keep their previous state.
                CheckedStartPos(pos);
            }
            // A missing point defaults to the aircraft's position the host started the planner
            // with, when it gave one. Otherwise LandPos stays null.
            if (t.LandPos == null && StartArgs.Current.Pos != null)
            {
                // AbsPos takes longitude first, then latitude.
                t.LandPos = new AbsPos(StartArgs.Current.Pos.Lng, StartArgs.Current.Pos.Lat);
            }
            ShowStartPosLat(t);
            #endregion

            // Cleared again after the boxes are refilled, so a write set off by the refill does
            // not block later edits.
            _mIsChanged = false;
        }
        #endregion

        #region ShowHideOption
        /// <summary>
        /// 设置起飞点
        /// </summary>
        private void OnChangeBtnLandPosEvent()
        {
            if (_mCurTask == null)
            {
                // With no task both boxes are emptied.
                NumLat.Text = "";
                NumLng.Text = "";
                return;
            }
            if (_mCurTask.Setting.StarPos != StartPos.Edit)
            {
                // Presets show the stored point; Edit mode starts with empty boxes.
                ShowStartPosLat(_mCurTask);
            }
            else
            {
                NumLat.Text = "";
                NumLng.Text = "";
            }
            // The boxes can be typed in only in Edit mode.
            NumLat.IsEnabled = _mCurTask.Setting.StarPos == StartPos.Edit;
            NumLng.IsEnabled = NumLat.IsEnabled;
        }

        private void OnChangeNumLandPosEvent(PointLatLng curPos)
        {
            if (_mCurTask == null)
            {
                NumLat.Text = "";
                NumLng.Text = "";
                return;
            }
            // Skips the write when a change is already recorded, or in Edit mode when the given
            // point equals the stored one. For example, with LandPos at lat 39.9, lng 116.3 and
            // the same point given, nothing is written.
            if (_mIsChanged || (_mCurTask.Setting.StarPos == StartPos.Edit && _mCurTask.LandPos?.Lat == curPos.Lat && _mCurTask.LandPos?.Lng == curPos.Lng))
            {
                return;
            }
            // The point is written from the boxes, not from curPos; an empty box counts as 0.
            if (_mCurTask.LandPos == null)
                _mCurTask.LandPos = new AbsPos(NumLng.Value ?? 0, NumLat.Value ?? 0);
            _mCurTask.LandPos.Lng = NumLng.Value ?? 0;
            _mCurTask.LandPos.Lat = NumLat.Value ?? 0;
            _mIsChanged = true;
        }
        #endregion

        #region Event Click
        /// <summary>
        /// 设置起飞点被按下
        /// </summary>
        private void OnBtnSetLandPos(object sender, RoutedEventArgs e)
        {
            if (_mCurTask == null)
                return;
            // Acts only for BtnSetLandPos; another sender does nothing.
            if (Equals(sender, BtnSetLandPos))
            {
                // Checked starts picking on the map and locks the rest of the panel; unchecking
                // finishes picking and restores the panel.
                if (BtnSetLandPos.IsChecked == true)
                {
                    BtnSetLandPos.Content = T._("确定");
                    GridLand.IsEnabled = false;
                    NumLng.IsEnabled = NumLat.IsEnabled = true;
                    TaskPlanControl.GridMapCtrl.StartSelectionLand();
                }
                else
                {
                    BtnSetLandPos.Content = T._("设置起飞点");
                    GridLand.IsEnabled = true;
                    NumLng.IsEnabled = NumLat.IsEnabled = false;

                    TaskPlanControl.GridMapCtrl.FinishSelectionLand();
                }
            }
        }

        private void OnStartPosBtnClick(object sender, RoutedEventArgs e)
        {
            // Without a task or a route shape no boundary point can be taken, so the click is
            // ignored.
            if (_mCurTask == null ||
                TaskPlanControl.GridMapCtrl == null || TaskPlanControl.GridMapCtrl.Routes == null ||
                TaskPlanControl.GridMapCtrl.Routes.shape == null)
                return;
            StartPos curPos = StartPos.Edit;
            // The first checked button wins; with none checked the mode is Edit.
            if (BtnA.IsChecked == true) curPos = StartPos.A;
            else if (BtnB.IsChecked == true) curPos = StartPos.B;
            else if (BtnC.IsChecked == true) curPos = StartPos.C;
            else if (BtnD.IsChecked == true) curPos = StartPos.D;
            //计算新坐标
            switch (curPos)
            {
                case StartPos.Edit: //自定义坐标
                    _mIsChanged = false;
                    // In both branches the boxes are enabled and map selection starts. The second
                    // branch also relabels the button, locks the panel and refreshes the boxes.
                    if (_mOldStartPos == StartPos.Edit)
                    {
                        NumLng.IsEnabled = NumLat.IsEnabled = true;
                        BtnSetLandPos.IsChecked = true;
                    }
                    else
                    {
                        GridLand.IsEnabled = false;
                        NumLng.IsEnabled = NumLat.IsEnabled = true;
                        BtnSetLandPos.Content = T._("确定");
                        BtnSetLandPos.IsChecked = true;
                        ShowStartPosLat(_mCurTask);
                    }
                    TaskPlanControl.GridMapCtrl.StartSelectionLand();
                    break;
                case StartPos.A: //航线边上
                    // Each preset replaces LandPos with a point taken from the route
                    // boundary at the time of the click.
                    _mCurTask.LandPos =
                        TaskPlanControl.GridMapCtrl.Routes.shape.GetBoundaryPoints().StartPosA;
                    break;
                case StartPos.B: //航线边下
                    _mCurTask.LandPos =
                        TaskPlanControl.GridMapCtrl.Routes.shape.GetBoundaryPoints().StartPosB;
                    break;
                case StartPos.C: //航线边左
                    _mCurTask.LandPos =
                        TaskPlanControl.GridMapCtrl.Routes.shape.GetBoundaryPoints().StartPosC;
                    break;
                case StartPos.D: //航线边右
                    _mCurTask.LandPos =
                        TaskPlanControl.GridMapCtrl.Routes.shape.GetBoundaryPoints().StartPosD;
                    break;
            }
            // Only presets are stored into the task setting, then the boxes are refreshed and the
            // routes are drawn again.
            switch (curPos)
            {
                //手动选择点
                case StartPos.A:
                case StartPos.B:
                case StartPos.C:
                case StartPos.D:
                    {
                        _mCurTask.Setting.StarPos = curPos;
                        OnChangeBtnLandPosEvent();
                        //显示起飞点的界面
                        ShowStartPosLat(_mCurTask);
                        TaskPlanControl.GridMapCtrl.RoutesShow();
                    }
                    break;
            }
            // Set only for presets. While it is true, OnChangeNumLandPosEvent writes nothing until
            // the next task selection clears it.
            _mIsChanged = curPos != StartPos.Edit;
        }
        #endregion

        #region Function
        /// <summary>
        ///  选中某起飞点
        /// </summary>
        /// <param name="curPos"></param>
        private void CheckedStartPos(StartPos curPos)
        {
            switch (curPos)
            {
                // Edit checks no button.
                case StartPos.Edit:  //点击过自定义后，存在该情况
                    break;
                case StartPos.A:
                    BtnA.IsChecked = true;
                    break;
                case StartPos.B:
                    BtnB.IsChecked = true;
                    break;
                case StartPos.C:
                    BtnC.IsChecked = true;
                    break;
                case StartPos.D:
                    BtnD.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// 数值被改动时触发
        /// </summary>
        private void OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double?> e)
        {
            // Box changes count only while map selection is active; the null check guards against
            // the named button not yet being assigned.
            if (_mCurTask != null && BtnSetLandPos != null && BtnSetLandPos.IsChecked == true)
            {
                NumericUpDown num = (NumericUpDown)sender;
                // Changes no bigger than Consts.C_EPS are ignored. For example, an old value of
                // 39.9 and a new value of 39.9 write nothing.
                if (Math.Abs((num.Value ?? 0) - (e.OldValue ?? 0)) > Consts.C_EPS)
                {
                    // PointLatLng takes latitude first, which is the opposite order to AbsPos.
                    OnChangeNumLandPosEvent(new PointLatLng(NumLat.Value ?? 0, NumLng.Value ?? 0));
                }
            }
        }
        #endregion

        #region Task
        /// <summary>
        /// Makes t the task whose take-off point this panel sets.
        /// </summary>
        public void TaskChanged(PlanTask t)
        {
            // The public way to switch tasks. Unlike OnCombineSelectEvent, it has no try/catch, so
            // exceptions reach the caller.
            _mCurTask = t;
            GridLand.IsEnabled = t != null;
            OnTaskSelectEvent(t, true);
        }

        /// <summary>
        /// Shows the task's take-off point in the number boxes (empty without one).
        /// </summary>
        private void ShowStartPosLat(PlanTask t)
        {
            // A null task or point leaves both boxes empty.
            NumLat.Value = t?.LandPos?.Lat;
            NumLng.Value = t?.LandPos?.Lng;
        }

        private void Warning(string msg, Exception ex)
        {
            // The exception goes only to the log; the user sees just the message.
            LogHelper.WriteLog(LogHelper.LogType.Warn, msg, ex);
            UiHelper.ShowWarning(msg);
        }
        #endregion
    }
}
