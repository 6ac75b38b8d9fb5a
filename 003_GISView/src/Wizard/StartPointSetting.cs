/*
 * A WPF panel that sets the flight start point for the selected plan task. The constructor
 * subscribes to HostWizard.EvtCenter events, and these show or hide the panel as tasks, task
 * combinations, missions and show requests change. A start-point button click records which kind
 * of start point was asked for in _mStartPos. If a connected UAV and a task are both selected, it
 * reads which of the A–D toggle buttons is checked, prompts the user and sends a tip through
 * EvtCenter. The chosen point itself lives in EvtCenter.StartPoint, which this page reads to fill
 * its text box and resets on delete.
 */
using Component.Survey;
using HostShare.Service;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GISView.Wizard
{
    /// <summary>
    /// StartPointSetting.xaml 的交互逻辑
    /// </summary>
    public partial class StartPointSetting : UserControl
    {
        /// <summary>
        /// Task from the last task-select event; it is cleared when the panel is hidden, so a later
        /// click asks for a task again.
        /// </summary>
        PlanTask _mPlanTask = null;
        /// <summary>
        /// Kind of start point from the last button click; the task-select handler uses it to
        /// decide whether to change visibility.
        /// </summary>
        StartPos _mStartPos;
        /// <summary>
        /// Letter of the checked aircraft button (A to D), sent with the start-point tip.
        /// </summary>
        String _mSelValue = null;
        public StartPointSetting()
        {
            InitializeComponent();

            HostWizard.EvtCenter.OnTaskSelectEvent += OnTaskSelectEvent;
            HostWizard.EvtCenter.OnCombineSelectEvent += OnCombineSelectEvent;
            HostWizard.EvtCenter.OnShowStartPointEvent += OnShowStartPoint;
            // In OP mode with a mission the panel is hidden; any other mode or a null mission
            // shows it again.
            HostWizard.EvtCenter.OnMissionChangeEvent += (sender, e) =>
            {
                if (e.mode != HostMode.OP || e.mMission == null)
                {
                    HostWizard.LogMsg("StartPointSetting OnMissionChangeEvent mode:" + e.mode + " mMission is null return.");
                    this.Visibility = Visibility.Visible;
                    return;
                }
                this.Visibility = Visibility.Hidden;
            };
        }

        void OnShowStartPoint(bool isShow)
        {
            if (isShow)
            {
                // BeginInvoke queues the change on the panel's dispatcher, so the event may be
                // raised from another thread.
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    this.Visibility = Visibility.Visible;
                }), null);
            }
            else
            {
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    this.Visibility = Visibility.Collapsed;
                    _mPlanTask = null;
                }), null);
            }
        }

        void OnTaskSelectEvent(PlanTask t, bool showSetting)
        {
            // Stored even when t is null, so a deselection also drops the held task.
            _mPlanTask = t;
            if (t != null && showSetting)
            {
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // Visibility changes only after a start-point button has set _mStartPos to one
                    // of the two kinds; any other value leaves it as it is.
                    if (_mStartPos == StartPos.ptStartPos)
                    {
                        //设置任务飞行起点， 单机体任务要显示起点设置面板
                        this.Visibility = Visibility.Visible;
                    }
                    else if (_mStartPos == StartPos.ptCtrlStartPos)
                    {
                        //设置地面移动至任务飞行起点， 单机体任务要显示起点设置面板
                        this.Visibility = Visibility.Visible;
                    }
                }), null);
            }
            else
            {
                //任务栏中未选中组合任务想面，鼠标控制面板自动隐藏
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    if (_mStartPos == StartPos.ptStartPos)
                    {
                        this.Visibility = Visibility.Collapsed;
                    }
                    else if (_mStartPos == StartPos.ptCtrlStartPos)
                    {
                        this.Visibility = Visibility.Collapsed;
                    }
                }), null);
            }
        }

        void OnCombineSelectEvent(PlanCombine c)
        {
            // A cleared combination hides the panel only while a task is held. Unlike the other
            // handlers, this runs on the caller's thread without the dispatcher.
            if (c == null)
            {
                if (_mPlanTask != null)
                    this.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The button's Tag must hold a StartPos value, or the cast throws.
        /// </summary>
        void OnStartPosBtnClick(object sender, RoutedEventArgs e)
        {
            //记录从哪个按钮点击锁定起点的
            _mStartPos = (StartPos)((Button)sender).Tag;
            if (_mStartPos == StartPos.ptStartPos || _mStartPos == StartPos.ptCtrlStartPos)
            {
                // Returns before the message window is opened, so nothing else is shown when no
                // UAV is connected.
                if (HostWizard.SelUAV == null || HostWizard.SelUAV.IsConnected == false)
                {
                    HostWizard.PopMsg(MsgType.Warn, "请先选择并连接在线的机体");
                    return;
                }
                HostWizard.MessageWnd.IsShowed = true;
                if (_mPlanTask == null)
                {
                    HostWizard.showText("请先选择任务", "提示");
                }
                else
                {
                    if (_mStartPos == StartPos.ptStartPos)
                    {
                        TaskStart.Visibility = Visibility.Visible;  //设置任务飞行起点
                        // The first checked button wins. If none is checked, _mSelValue keeps its
                        // earlier value, which is null on the first click.
                        if (BtnA.IsChecked == true)
                        {
                            _mSelValue = "A";
                        }
                        else if (BtnB.IsChecked == true)
                        {
                            _mSelValue = "B";
                        }
                        else if (BtnC.IsChecked == true)
                        {
                            _mSelValue = "C";
                        }
                        else if (BtnD.IsChecked == true)
                        {
                            _mSelValue = "D";
                        }

                        // With B checked the prompt reads "请设置B机飞行起点（单击）". A null _mSelValue adds
                        // nothing to the text.
                        HostWizard.showText("请设置" + _mSelValue + "机飞行起点（单击）", "提示");
                        //向mapCtroller通知
                        HostWizard.EvtCenter.SendStartPointSetTip(_mSelValue, _mStartPos);
                    }
                    else if (_mStartPos == StartPos.ptCtrlStartPos)
                    {
                        TaskStart.Visibility = Visibility.Visible;  //设置地面移动至任务飞行起点
                        if (BtnA.IsChecked == true)
                        {
                            _mSelValue = "A";
                        }
                        else if (BtnB.IsChecked == true)
                        {
                            _mSelValue = "B";
                        }
                        else if (BtnC.IsChecked == true)
                        {
                            _mSelValue = "C";
                        }
                        else if (BtnD.IsChecked == true)
                        {
                            _mSelValue = "D";
                        }

                        HostWizard.showText("请设置" + _mSelValue + "机地面移动至飞行起点（单击）", "提示");
                        //向mapCtroller通知
                        HostWizard.EvtCenter.SendStartPointSetTip(_mSelValue, _mStartPos);
                    }
                }
            }
        }

        /// <summary>
        /// Only hides the TaskStart prompt; the tip already sent and the stored start point stay as
        /// they are.
        /// </summary>
        void OnBtnClick(object sender, RoutedEventArgs e)
        {
            TaskStart.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Whether the route starts at the start point set on the map (the 开航点 switch).
        /// </summary>
        public bool BShow => ChkStartPoint.IsChecked == true;

        /// <summary>
        /// The start point set on the map (HostWizard.EvtCenter), as "lat,lng"; empty while none is.
        /// </summary>
        public string TMPinPos => LonLat.IsEmpty ? string.Empty : $"{LonLat.Lat:F7},{LonLat.Lng:F7}";

        public GMap.NET.PointLatLng LonLat => HostWizard.EvtCenter.StartPoint;

        public void Init()
        {
            TaskStart.Visibility = Visibility.Collapsed;
            // Refreshes the text box from the current EvtCenter.StartPoint.
            SetValues();
        }

        public void SetValues()
        {
            tbStartPoint.Text = TMPinPos;
        }

        /// <summary>
        /// Drops the start point, from the page and the map.
        /// </summary>
        public void ProcDelete()
        {
            // Resets the shared point, so TMPinPos and the map both lose it, and then removes the
            // temporary marker.
            HostWizard.EvtCenter.StartPoint = new GMap.NET.PointLatLng();
            tbStartPoint.Text = string.Empty;
            GisView.MyGisViewModel.RmTempPoint();
        }

        public void UnchkToggleSwitch()
        {
            // Only unchecks the switch, so BShow reads false afterwards; the stored point is kept.
            ChkStartPoint.IsChecked = false;
        }
    }
}
