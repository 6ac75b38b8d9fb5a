/*
 * Drives a pre-flight wizard for the selected UAVs: it shows a grid of expander panels, fills them
 * from UAV queries, and uploads the planned routes. Init submits break-position, info, sensor,
 * actuator and checklist queries. Results arrive through the static TransactBox.TransEvent, and
 * the handlers tell them apart by transaction type. The upload button checks the plans and
 * registers them with Component.COptAlg.Utils. It then builds waypoint command packets (fixed-wing
 * only) and submits them, with TranMissionDoneMsg reporting the result. The selected UAV names in
 * _mUobjName, set by Init, and the shared ListCheckItem are read by most of these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using Component.UObj;
using Component.UAV;
using Component.Survey;
using HostShare.GMap.MapUtils;
using System.Windows.Controls;
using GISView.Wizard;
using HostShare;

using Component.Transact;
using MahApps.Metro;
using static HostShare.GMap.MapUtils.PlanTaskUtil;
using GMap.NET;
using HostShare.Service;
using System.Windows.Media;
using System.Windows;
using HostShare.UAV;
namespace GISView
{
    /// <summary>
    /// TaskWizard.xaml 的交互逻辑
    /// </summary>
    public partial class TaskWizard : UserControl
    {
        /// <summary>
        /// Static, so every TaskWizard instance shares it. Init passes it to InspectListTransact
        /// and CheckItem reads and grows it, so it must be assigned before either runs, since
        /// Contains on a null list throws.
        /// </summary>
        public static List<string> ListCheckItem;//记录哪些项已检查，若已检查则不再弹出该expander
        /// <summary>
        /// Holds a deferred LINQ query, so each enumeration walks GridWizard.Children again and
        /// sees the expanders present at that moment.
        /// </summary>
        private IEnumerable<Expander> _mExpanders;
        /// <summary>
        /// Set only by Init once the view-model check passes. The query handlers and both upload
        /// loops iterate it, so it holds the selection from the last successful Init.
        /// </summary>
        private List<string> _mUobjName;  //保存选中的无人机名字
        private List<string> _mListExpName;
        /// <summary>
        /// Static, starting at 0; OnExpanded compares a panel's tag index with it to decide whether
        /// to redraw the step buttons.
        /// </summary>
        private static int _mCurExpIndex;
        /// <summary>
        /// Looked up once per instance when the control is constructed; the result is null if the
        /// resource is missing or is not a Style.
        /// </summary>
        private Style _mBtnStyle = Application.Current.FindResource("Popup2Style") as Style;

        private readonly string[] _mPreflightItems={"上电检查", "舵机行程检查", "电机启停检查", "相机检查", "测控遥机通信检查"};
        private readonly string[] _mLandPosItems={ "系统默认", "起飞点", "出航点", "预设点"};
        private readonly string[] _mChangeAltItems={ "自适应", "当前高度", "航迹结束高度", "指定高度" };
        private readonly string[] _mFlightSpeedItems={ "固定速度", "指定速度"};
        private readonly string[] _mEmergencyPolicyItems={ "一键下降", "就地降落" };

        /// <summary>
        /// Subscribes to the two HostWizard events for the life of the instance; nothing here
        /// unsubscribes, so each new TaskWizard adds another pair of handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TaskWizard()
        {
            InitializeComponent();             
            HostWizard.EvtCenter.OnShowStartPointEvent += OnShowStartPoint;
            HostWizard.EvtCenter.OnWizardEvent += OnWizardEvent;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnShowStartPoint(bool isShow)
        {
            // Built here but run only at the end, after every panel has been initialised, so the
            // grid is revealed after Init has hidden it.
            Action start = () =>
            {
                // When isShow is true, the action does nothing and the grid keeps whatever
                // visibility Init left.
                if (!isShow)  
                {
                    this.GridWizard.Visibility = System.Windows.Visibility.Visible;
                    // Only expanders that are direct children of GridWizard are found; nested ones
                    // are not touched.
                    this._mExpanders = from Expander exp in this.GridWizard.Children where exp is Expander select exp;
                    foreach (var item in _mExpanders)
                    {
                        // Untagged expanders are always enabled. Tagged ones are only ever
                        // disabled here, never re-enabled, so a panel disabled for one UAV type
                        // stays disabled.
                        if (item.Tag == null)
                        {
                            item.IsEnabled = true;
                        }
                        else
                        {
                            // A tag containing "V" is disabled for fixed-wing and one containing
                            // "F" for multirotor; a tag with neither letter keeps its current
                            // state.
                            if (UAVAdmin.CurUav?.UavType == UAVTYPE.FIXEDWING && item.Tag.ToString().Contains("V"))
                            {
                                item.IsEnabled = false;
                            }
                            if (UAVAdmin.CurUav?.UavType == UAVTYPE.MULTIROTOR && item.Tag.ToString().Contains("F"))
                            {
                                item.IsEnabled = false;
                            }
                        }
                    }
                } 
            };
            // Init returns early without hiding the grid or querying if the view model rejects the
            // selection; the panel Inits below still run.
            Init();
            this.BreakSetting.Init();
            this.CameraCheck.Init();
            this.FailSafeSetting.Init();
            this.LandPosSetting.Init();
            this.SensorCheck.Init();
            this.ActuatorCheck.Init();
            this.ActuatorCheckMC.Init();
            // Only fixed-wing uses the start-point panel. Multirotor, or no current UAV (the
            // null-conditional gives null), takes the else branch.
            if (UAVTYPE.FIXEDWING == UAVAdmin.CurUav?.UavType)
            {
                this.StartPointSetting.Init();
                // With the start-point switch on, the pinned position goes to the text box and is
                // drawn as a temporary map point.
                if (this.StartPointSetting.BShow)
                {
                    this.StartPointSetting.tbStartPoint.Text = this.StartPointSetting.TMPinPos;
                    GisView.MyGisViewModel.SetTempPoint(this.StartPointSetting.TMPinPos);
                }
                else
                {
                    this.TransAltSetting.Init();
                    this.FlightSpeedSettingMC.Init();
                    // BShow is false here, so this reads "isShow is true": the temporary map point
                    // is removed. When isShow is false, StartPointSetting.ProcDelete runs instead.
                    if (this.StartPointSetting.BShow !=isShow)
                    {
                        GisView.MyGisViewModel.RmTempPoint();
                    }
                    else
                    {
                        this.StartPointSetting.ProcDelete();
                    }
                }
            }
            else
            {
                this.TransAltSetting.Init();
                this.FlightSpeedSettingMC.Init();
            }
           
           // Invoke runs the action synchronously on the UI thread, so the grid is visible before
           // the panel status is switched.
           Application.Current.Dispatcher.Invoke(start);
           // Runs on every call, whatever isShow and the UAV type are.
           MapPanelControl.SwithOperationStauts(PanelStatus.EmergencyControlStatus);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Init()
        {
            // On failure nothing else runs: _mUobjName keeps its earlier value and no queries are
            // sent.
            if (!MyGisViewModel.CheckSelectedUObjAndJudge()) return;
            _mUobjName = MyGisViewModel.SelectedUObjName;
            // Hidden rather than Collapsed keeps the grid's layout space; OnShowStartPoint,
            // OnWizardEvent or OpenExpander make it visible again.
            this.GridWizard.Visibility = Visibility.Hidden;
            //设置飞机断链返航位置
            ReadBreakPos();
            // The break-return point and mark are only drawn for a single selected UAV. With two
            // or more, the map gets neither.
            if (1 == _mUobjName.Count)
            {
              // The as-cast yields null when the default model is not UavData, and then only the
              // mark is set, without a point.
              UavData auav= MyGisViewModel.GetDefModel(_mUobjName[0],emTransType.ASK_BREAK_POS) as UavData;
              if (auav!=null)
              {
                  GisView.MyGisViewModel.SetTempBreakReturnPoint(auav.LonLat);
              }
              GisView.MyGisViewModel.SetTempBreakMark(true);
            }
            // The handler is added before the four queries are submitted, once.
            TransactBox.TransEvent -= OnTransReadUObj;
            // The remove-then-add pair keeps exactly one subscription however many times Init
            // runs, because removing a handler that is not subscribed does nothing.
            TransactBox.TransEvent += OnTransReadUObj;
            
            TransactBox transBox = new TransactBox();
            transBox.UObjNameList = _mUobjName;
            transBox.TransType = emTransType.ASK_ALL_INFO;
            // The first three queries use FOREPART add mode; the checklist query below keeps the
            // box's default mode.
            transBox.AddMode = TransactBox.AddType.FOREPART;
            // The transaction objects wrap their boxes; only the boxes are passed to SubmitTran.
            var act = new GetAllInfoTransact(transBox);

            TransactBox transBox1 = new TransactBox();
            transBox1.UObjNameList = _mUobjName;
            transBox1.TransType = emTransType.ASK_ALL_SENSOR;
            transBox1.AddMode = TransactBox.AddType.FOREPART;
            var act1 = new GetSensorTransact(transBox1);

            TransactBox transBox2 = new TransactBox();
            transBox2.UObjNameList = _mUobjName;
            transBox2.TransType = emTransType.ASK_ALL_ACT;
            transBox2.AddMode = TransactBox.AddType.FOREPART;
            var act2 = new GetActuatorTransact(transBox2);

            TransactBox transBox3 = new TransactBox();
            transBox3.UObjNameList = _mUobjName;
            transBox3.TransType = emTransType.ASK_TASKLIST_AUTO;
            // The shared ListCheckItem is handed to the checklist transaction along with the box.
            var act3 = new InspectListTransact(transBox3, ListCheckItem);
            //监听传输回调
            TranAct.SubmitTran(transBox);
            TranAct.SubmitTran(transBox1);
            TranAct.SubmitTran(transBox2);
            TranAct.SubmitTran(transBox3);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTransReadUObj(TransactBase sender)
        {
            if (sender is GetAllInfoTransact)
            {
                var senders = sender as GetAllInfoTransact;
                if (senders.TransactBox.Success)
                {
                    // Panels are refreshed once per selected UAV that has data, so with three UAVs
                    // the same SetValues calls run up to three times.
                    foreach (var item in _mUobjName)
                    {
                        var auav = GlobalData.GetUavData(item);
                        // Queues a break-position request for every selected name, even one with
                        // no UAV data; the sensor and actuator branches do the same.
                        GlobalData.AddInTransactQueue(emTransType.ASK_BREAK_POS, item);
                        if (auav != null)//界面表格初始化赋值
                        {
                            // A throw in any SetValues skips the panels after it for this UAV and
                            // is logged under the UAV's name; the loop goes on with the next name.
                            try
                            {
                                // 检查项赋值
                                this.ActuatorCheck.SetValues();
                                this.ActuatorCheckMC.SetValues();
                                this.BreakSetting.SetValues();
                                this.CameraCheck.SetValues();
                                this.FailSafeSetting.SetValues();

                                this.LandPosSetting.SetValues();
                                this.SensorCheck.SetValues();
                                this.FlightSpeedSettingMC.SetValues();
                            }
                            catch (Exception ex)
                            {
                                LogHelper.PublishLog(LogHelper.LogType.Error, item, "读取参数异常");
                            }

                        }
                    }
                    // Runs once after the loop and only on success: fixed-wing fills the
                    // start-point panel and every other type fills the transition-altitude panel.
                    if (UAVTYPE.FIXEDWING == UAVAdmin.CurUav?.UavType)
                    {
                        this.StartPointSetting.SetValues();
                    }
                    else
                    {
                        this.TransAltSetting.SetValues();
                    }
                  
                }


            }
            else if (sender is GetSensorTransact)
            {
                var senders = sender as GetSensorTransact;
                if (senders.TransactBox.Success)
                {
                    foreach (var item in _mUobjName)
                    {
                        var auav = GlobalData.GetUavData(item);
                        GlobalData.AddInTransactQueue(emTransType.ASK_BREAK_POS, item);
                        if (auav != null)//界面表格初始化赋值
                        {

                            // A sensor result refreshes only the sensor panel, so the other panels
                            // keep what the full-info result wrote.
                            this.SensorCheck.SetValues();
                        }
                    }
                }
            }
            else if (sender is GetActuatorTransact)
            {
                var senders = sender as GetActuatorTransact;
                if (senders.TransactBox.Success)
                {
                    foreach (var item in _mUobjName)
                    {
                        var auav = GlobalData.GetUavData(item);
                        GlobalData.AddInTransactQueue(emTransType.ASK_BREAK_POS, item);
                        if (auav != null)//界面表格初始化赋值
                        {

                            // Both actuator panels are refreshed, whichever UAV type is current.
                            this.ActuatorCheck.SetValues();
                            this.ActuatorCheckMC.SetValues();
                        }
                    }
                }
            }
            else if (sender is InspectListTransact)
            {
                var senders = sender as InspectListTransact;
                // The box's type is rewritten for anything but fixed-wing before the receipt
                // lookup, so the lookup sees the takeoff/landing checklist type.
                if (UAVTYPE.FIXEDWING != UAVAdmin.CurUav?.UavType)
                {
                    senders.TransactBox.TransType = emTransType.WRITE_TAKEOFFLANDING_TASKLIST;//多旋翼
                }
                var rcvBox = GlobalData.GetTransactBoxByReceipt<GetTransactBox>(senders.TransactBox);
                // Unlike the other branches, this one does not loop over the UAVs: one receipt
                // clears the checkboxes of all panels.
                if (rcvBox.Success)
                {
                    try
                    {
                        this.ActuatorCheck.UnchkChkbox();
                        this.ActuatorCheckMC.UnchkChkbox();
                        this.BreakSetting.UnchkGridChkbox();
                        this.CameraCheck.UnchkChkbox();
                        this.FailSafeSetting.UnchkChkbox();

                        this.LandPosSetting.UnchkChkbox();
                        this.SensorCheck.UnchkChkbox();
                        this.TransAltSetting.UnchkGridChkbox();
                        this.FlightSpeedSettingMC.UnchkToggleSwitch();
                        // The start-point switch is cleared only for fixed-wing, matching the only
                        // type for which its panel is initialised.
                        if (UAVTYPE.FIXEDWING == UAVAdmin.CurUav?.UavType)
                        {
                            this.StartPointSetting.UnchkToggleSwitch();
                        }
                    }
                    catch (Exception ex)
                    {
                        // A throw from any panel skips the panels after it and is logged without a
                        // UAV name.
                        LogHelper.PublishLog(LogHelper.LogType.Error, "未知型号飞机", "查询自检清单失败");
                    }
                }
                else
                {
                    // A failed receipt is logged with the error text the box carries.
                    LogHelper.PublishLog(LogHelper.LogType.Error, "查询自检清单失败", rcvBox.ErrMsg);
                }
            }
        }

        /// <summary>
        /// 读取返回点位置
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadBreakPos()
        {
            // Sends one query for all selected names, using the list Init assigned just before.
            TransactBox transBox = new TransactBox();
            transBox.UObjNameList = _mUobjName;
            transBox.TransType = emTransType.ASK_BREAK_POS;
            transBox.AddMode = TransactBox.AddType.FOREPART;
            var act = new GetBreakPosTransact(transBox);

            TranAct.SubmitTran(transBox);
            // The handler is added after submission, once.
            TransactBox.TransEvent -= OnTransBreakRead;
            TransactBox.TransEvent += OnTransBreakRead;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTransBreakRead(TransactBase sender)
        {
            if (sender is GetBreakPosTransact)
            {
                var senders = sender as GetBreakPosTransact;
                if (senders.TransactBox.Success)
                {
                    // SetBreakValues is called once per UAV with data, in selection order, so with
                    // several UAVs the panel ends on the last one.
                    foreach (var item in _mUobjName)
                    {
                        var auav = GlobalData.GetUavData(item);
                        if (auav != null)//界面表格初始化赋值
                        {
                            this.BreakSetting.SetBreakValues(auav);
                        }
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnWizardEvent(string name)
        {
            // Shows the wizard and collapses all expanders, so no step is open until a button or
            // OpenExpander picks one.
            this.GridWizard.Visibility = Visibility.Visible;
            IEnumerable<Expander> expanders = from Expander exp in this.GridWizard.Children where exp is Expander select exp;
            // Replaced by a new empty list on each wizard event.
            _mListExpName = new List<string>();
            foreach (var item in expanders)
            {
                if (item.IsExpanded)
                {
                    item.IsExpanded = false;
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenExpander(string name)
        {
            GridWizard.Visibility = System.Windows.Visibility.Visible;
            this._mExpanders = from Expander exp in this.GridWizard.Children where exp is Expander select exp;
            foreach (var item in _mExpanders)
            {
                // Only one expander ends up open: the match is expanded and any other open one is
                // collapsed.
                if (item.Name == name )
                {
                    item.IsExpanded = true;
                }
                else if (item.IsExpanded == true)
                {
                    item.IsExpanded = false;
                }
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnBtnClick(object sender, RoutedEventArgs e)
        {
            // Clicks from anything other than a Button are ignored.
            var btn = sender as Button;
            if (btn != null)
            {
                OpenExpander(btn.Name);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckItem(string name)
        {
            if (!ListCheckItem.Contains(name))
            {
                ListCheckItem.Add(name);
                return false;
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ChangeButton(int index)
        {
            switch (index)
            {
                // The first step has no previous button.
                case 0:
                    BtnLast.Visibility = Visibility.Hidden;
                    BtnNext.Visibility = Visibility.Visible;
                    break;
                case 1:
                    BtnLast.Visibility = Visibility.Visible;
                    BtnNext.Visibility = Visibility.Visible;
                    break;
                // Multirotor has no next step after 2, but fixed-wing goes on.
                case 2:
                    if (UAVAdmin.CurUav?.UavType == UAVTYPE.FIXEDWING)
                    {
                        BtnLast.Visibility = Visibility.Visible;
                        BtnNext.Visibility = Visibility.Visible;
                    }
                    if (UAVAdmin.CurUav?.UavType == UAVTYPE.MULTIROTOR)
                    {
                        BtnLast.Visibility = Visibility.Visible;
                        BtnNext.Visibility = Visibility.Hidden;
                    }
                    break;
                case 3:
                    BtnLast.Visibility = Visibility.Visible;
                    BtnNext.Visibility = Visibility.Visible;
                    break;
                case 4:
                    BtnLast.Visibility = Visibility.Visible;
                    BtnNext.Visibility = Visibility.Visible;
                    break;
                // Index 5 is the last step for fixed-wing, while multirotor keeps both buttons.
                case 5:
                    if (UAVAdmin.CurUav?.UavType == UAVTYPE.FIXEDWING)
                    {
                        BtnLast.Visibility = Visibility.Visible;
                        BtnNext.Visibility = Visibility.Hidden;
                    }
                    if (UAVAdmin.CurUav?.UavType == UAVTYPE.MULTIROTOR)
                    {
                        BtnLast.Visibility = Visibility.Visible;
                        BtnNext.Visibility = Visibility.Visible;
                    }
                    break;
                // Index 6 is the last step for multirotor, so its next button is hidden.
                case 6:
                    if (UAVAdmin.CurUav?.UavType == UAVTYPE.FIXEDWING)
                    {
                        BtnLast.Visibility = Visibility.Visible;
                        BtnNext.Visibility = Visibility.Visible;
                    }
                    if (UAVAdmin.CurUav?.UavType == UAVTYPE.MULTIROTOR)
                    {
                        BtnLast.Visibility = Visibility.Visible;
                        BtnNext.Visibility = Visibility.Hidden;
                    }
                    break;
                // Index 7 hides next for fixed-wing. For multirotor both buttons are hidden.
                case 7:
                    if (UAVAdmin.CurUav?.UavType == UAVTYPE.FIXEDWING)
                    {
                        BtnLast.Visibility = Visibility.Visible;
                        BtnNext.Visibility = Visibility.Hidden;
                    }
                    if (UAVAdmin.CurUav?.UavType == UAVTYPE.MULTIROTOR)
                    {
                        BtnLast.Visibility = Visibility.Hidden;
                        BtnNext.Visibility = Visibility.Hidden;
                    }
                    break;

                default:
                    break;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BtnUploadTask_OnClick(object sender, RoutedEventArgs e)
        {
            foreach (var uavName in this._mUobjName)
            {
                var lstplanTasks = GlobalData.GetMultiPlanTasks(uavName);//获取任务
                // A UAV with no tasks stops the whole upload. Tasks of UAVs earlier in the list
                // may already have been registered by then.
                if (lstplanTasks == null || lstplanTasks.Count <= 0)
                {
                    MessageBox.Show("无任务！", "错误", MessageBoxButton.OK);
                    return;
                }

                if (lstplanTasks.Count > 0)
                {
                    foreach (var item in lstplanTasks)
                    {
                        // Every task needs at least two points. A single short task aborts the
                        // upload for all UAVs, including those not yet checked.
                        if (item.LstPoint.Count >= 2)
                        {
                            continue;
                        }
                        else if (item.LstPoint.Count < 2)
                        {
                            MessageBox.Show("有任务点个数小于2", "错误", MessageBoxButton.OK);
                            return;
                        }
                    }
                }
                foreach (var task in lstplanTasks)
                {
                    // A task whose track id is already known is updated. Otherwise it is added and
                    // the new id is written back, so a second click updates instead of adding
                    // again.
                    if (Component.COptAlg.Utils.HasTask(task.flightTrackId))
                    {
                        Component.COptAlg.Utils.UpdateTask(task);
                    }
                    else
                    {
                        int id = Component.COptAlg.Utils.AddTask(task);
                        task.flightTrackId = id;
                    }
                }
            }



            foreach (var item in this._mUobjName)
            {
                // Builds the adorner content for the popup; it is only used when the validity
                // check fails.
                PopupShowAdorner.DangerMessageRightBox showMsg = ((Color color, string title, List<string> lstUav,
                     string subTitle, string msg, double left, double bottom, PopupShowAdorner.PopupShowAdornerMode emMode) =>
                {
                    var adorner = new PopupShowAdorner(GisView.MyGisView.MaxFrame, color, title, subTitle, msg, lstUav, left, bottom, emMode);
                    return adorner.Content;
                });

                // CheckValidity checks every connected selected model, not just this UAV, and
                // shows its own error boxes. So one bad plan blocks every UAV and the errors can
                // appear once per loop pass.
                if (CheckValidity())//判断任务有效性
                {
                    {
                        var lstplanTasks = GlobalData.GetMultiPlanTasks(item);//获取任务
                        var lstFreeLines = GlobalData.GetMultiPlanFreeLines(item);//获取航线
                        var lstFlyline = lstplanTasks;//utils中关联的任务和航线
                        foreach (var item1 in lstFlyline)
                        {
                            // Only fixed-wing sends anything from UploadCmd. For multirotor the
                            // call returns without submitting.
                            UploadCmd(item1);
                        }
                        foreach (var item1 in lstFreeLines)
                        {
                            UploadFreeLine(item1);
                        }
                    }
                }
                else
                {
                    // The failure popup is posted with the UAV name in both the list and the
                    // message text.
                    DoEvents.PostMsgToDrone(showMsg(Brushes.BlueViolet.Color, "提示⚠", new List<string> { item },"任务上传失败", item + ":" + "任务上传失败", 50, 100, PopupShowAdorner.PopupShowAdornerMode.TimeSet));
                }
               
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckValidity()
        {
            // Fixed-wing uses its own planned speed setting and every other type uses the other
            // one.
            double flightSpeedPlan = 0;
            if (UAVAdmin.CurUav?.UavType == UAVTYPE.FIXEDWING)
            {
                flightSpeedPlan = GlobalData.TwSpeedFixWing;
            }
            else
            {
                flightSpeedPlan = GlobalData.TwSpeedWing;
            }
            
            var lstAvailableModel = MyGisViewModel.SelectedUObjModels;//查询出当前在线的无人机
            if (lstAvailableModel.Count > 0)
            {
                foreach (var uobjModel in lstAvailableModel)
                {
                    StringBuilder msg = new StringBuilder();
                    // Only models with IsConnected set to true are checked; all others pass.
                    if (uobjModel.IsConnected != true) continue;
                    var lstplanTasks = GlobalData.GetMultiPlanTasks(uobjModel.UAVName);//获取任务
                    var lstFreeLines = GlobalData.GetMultiPlanFreeLines(uobjModel.UAVName);//获取航线
                    var lstFlyline = lstplanTasks;//任务和航线
                    int breakpoint = 0;

                    // The breakpoint count covers all tasks of this UAV, so two tasks with one
                    // breakpoint each still count as two.
                    if (null != lstFlyline && lstFlyline.Count > 0)
                        lstFlyline.ForEach(i =>
                        {
                            i.LstPoint.ForEach(j =>
                            {
                                if (j.BreakPoint)
                                    breakpoint++;
                            });
                            i.LstPoint.ForEach(j =>
                            {
                                // Multiplying by 1000/3600 turns a km/h setting into m/s: 72
                                // becomes 20.
                                double flightSpeed = flightSpeedPlan * 1000 / 3600;
                                // A point within 1 of the planned speed is snapped to it, so 19.4
                                // becomes 20. A planned speed of 0 sets every point to 0. Any
                                // larger gap appends the warning once per such point.
                                if (flightSpeed == 0 || flightSpeed == int.MaxValue ||
                                    Math.Abs(j.numSpeed - flightSpeed) < 1)
                                {
                                    j.numSpeed = flightSpeed;
                                }
                                else
                                {
                                    msg.AppendLine("航线的空速与实际空速不一致,请检查速度设置！");
                                    // Leaves only this point's lambda; the remaining points and
                                    // tasks are still checked.
                                    return;
                                }
                            });
                        });

                    // One breakpoint is allowed; two or more block the upload.
                    if (breakpoint > 1) msg.AppendLine("航线含有多个断点，不能上传！");

                    if (null != lstFreeLines)
                    {
                        foreach (var freeLine in lstFreeLines)
                        {
                            // A free line with no points returns false at once, before the
                            // remaining models are checked.
                            if (null == freeLine.LstPoint || freeLine.LstPoint.Count == 0)
                            {
                                msg.AppendLine("航线点为0");
                                return false;
                            }
                        }
                    }

                    // The battery check only runs when multi-mission loading reports success.
                    if (GlobalData.IsMultiMissionSucLoad())
                    {
                        var lstBat = GlobalData.GetMultiBatterys(uobjModel.UAVName);
                        // A null or empty battery list shows its message and returns false.
                        if (null == lstBat || lstBat.Count == 0)
                        {                          
                            msg.AppendLine("算出航程太远，电池个数为0");
                            var content = msg.ToString();
                            if (!string.IsNullOrEmpty(content))
                            {
                                MessageBox.Show(content, "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                                return false;
                            }                           
                        }
                    }

                    // All messages gathered for this model are shown in one box; any text at all
                    // fails the check.
                    var result = msg.ToString();
                    if (!string.IsNullOrEmpty(result))
                    {
                        MessageBox.Show(result, "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }

            }
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UploadCmd(PlanTask task)
        {
            int breakIndex = 0;
            var trans = new CmdGetTransact();            
            TransactBox tranBox = new TransactBox();           
          
            switch (UAVAdmin.CurUav?.UavType)
            {
                case UAVTYPE.FIXEDWING:
                    // The per-point checks below only run with the start-point switch on.
                    if (this.StartPointSetting.BShow)   // 开航点开关开起时
                    {
                        bool isError = false;//用来判断错误的框是否显示在地图的左边，开启点梅位于地图右侧
                        string info = string.Format("航路{0}发生错误，错误点为{1}", task.TaskId, "中间航路");
                        task.LstPoint.ForEach(f =>
                        {
                            // Compares each point's DistanceGround with the DistanceTo() value of
                            // the point whose PointId equals its ParentId. First() throws if no
                            // such point exists.
                            if (f.DistanceGround > task.LstPoint.Where(p => p.PointId == f.ParentId).First().LonLat.DistanceTo())
                            {
                                info = string.Format("航路{0}发生错误，错误点为{1}", task.TaskId, string.IsNullOrEmpty(f.Name) ? f.PointId.ToString() : f.Name);
                                isError = true;
                                // Leaves only this point's lambda, skipping its altitude check.
                                // Later points are still checked, so info ends up naming the last
                                // failing point.
                                return;
                            }
                            // A point whose target altitude is less than 5 above its ground height
                            // is an error: 104 against 100 fails and 105 passes.
                            if (f.TargetAlt1 - f.GroundHeight1 < 5)
                            {
                                info = string.Format("航路{0}发生错误，错误点为{1}", task.TaskId, string.IsNullOrEmpty(f.Name) ? f.PointId.ToString() : f.Name);
                                isError = true;
                            }
                        });

                        if (isError)
                        {
                            // The marker is drawn later on the UI thread through BeginInvoke,
                            // while the modal box below is shown at once; the method then returns
                            // without uploading.
                            Action error = () =>
                            {
                                if (isError)
                                {
                                    GisView.MyGisViewModel.ClearError();
                                    PointLatLng point = task.LonLat;
                                    bool isRight = false;
                                    if (this.StartPointSetting.BShow)
                                    {
                                        // Decides which side of the map the error box appears on
                                        // by comparing the task's DistanceTo() value with the
                                        // start point's.
                                        isRight = task.LonLat.DistanceTo() > this.StartPointSetting.LonLat.DistanceTo() ? true : false;
                                    }
                                    else
                                    {
                                        isRight = task.LonLat.DistanceTo() < GlobalData.GetDefByAirTaxi(task.UAVName).LonLat.DistanceTo() ? true : false;
                                    }

                                    GisView.MyGisViewModel.ShowError(point, info, isRight);
                                }
                            };
                            Application.Current.Dispatcher.BeginInvoke(error, null);
                            MessageBox.Show(info, "出错", MessageBoxButton.OK);
                            return;
                        }
                    }


                    // Only points whose command id is in the uplink list are converted. breakIndex
                    // is passed by reference and carries a value back from the conversion.
                    var command = trans.UavCmdBaseToBytes(task.LstPoint.FindAll(i => Component.Global.WpCmd.Cmds_AvaliableUplink.Contains(i.CmdId)),
                        ref breakIndex, uavName: task.UAVName);
                    // With the start-point switch off, the first command is dropped and every
                    // later index moves down by one. The first jump or end command is decremented
                    // so it still points at the same waypoint; a jump with Param1 5 becomes 4. A list
                    // without such a command is left as it is.
                    if (!this.StartPointSetting.BShow)
                    {
                        command.RemoveAt(0);//删除开航点
                        var nextIndex = command.FindIndex(i => i.CmdId == Component.Global.WpCmd.Cmds_AvaliableUplink[6] ||  //跳转
                        i.CmdId == Component.Global.WpCmd.Cmds_AvaliableUplink[15] || i.CmdId==Component.Global.WpCmd.Cmds_AvaliableUplink[16]);
                        if (nextIndex >= 0)
                        if (command[nextIndex].CmdId == Component.Global.WpCmd.Cmds_AvaliableUplink[6])
                        {
                            command[nextIndex].Param1 -= 1;//跳转指令跳转值自减1
                        }
                        else
                        {
                            command[nextIndex].Param15 -= 1;//结束指令减1字段
                        }
                    }
                    // A task has a breakpoint when any point lands with DBREAK or is flagged as a
                    // breakpoint.
                    var hasBreakPoint =
                    task.LstPoint.Where(i => i.LandType == LANDTYPE.DBREAK || i.BreakPoint == true).ToList();
                    if (hasBreakPoint.Count > 0)
                    {
                        // Example: if the first command with id Cmds_AvaliableUplink[0] is at
                        // index 7 and the conversion returned breakIndex 2, the result is 7 - 2 -
                        // 1 = 4. A result of 0 or less becomes 0, including the -1 from FindIndex
                        // finding no match.
                        breakIndex = command.FindIndex(i => i.CmdId == Component.Global.WpCmd.Cmds_AvaliableUplink[0]) -
                                         breakIndex - 1;//先减去原来航线的位移量，再减去由上传航线引起的位移点数==断点相对飞机航线起飞点的偏移值
                        //每进来一架无人机就会执行一次，但随着无人机的增多，每次计算出来的偏移值只相当于将原来的编号减去
                        //总的偏移
                        if (breakIndex <= 0)       //结果小于0处理(以防出现负数的情况，其实不应出现任何负数)
                            breakIndex = 0;
                    }

                    //将命令转变为字节流
                    var bytes = Component.Global.ProtocolUtil.GetFlyWayUploadBytes(command, PKT_TYPE.CMD_WAY_TYPE);
                    // If the protocol encoder returns null, nothing is submitted and no completion
                    // handler is registered.
                    if (bytes == null)
                    {
                        return;
                    }
                    //如果图元中有断点并且断点设置显示（用来判断该航线上传时是否需要给断点的具体坐标）
                    if (hasBreakPoint.Count > 0 && this.BreakSetting.BreakPointVisibility == Visibility.Visible)
                    {
                        string uavName = task.UAVName;
                        int breakPointID = breakIndex;
                        // The handler reads uavName and breakPointID as copied here. It runs for
                        // the next CmdGetTransact raised on the shared static event (this task's
                        // upload), then removes itself.
                        TransactBase.TransactMsgHandler onUploaded = null;
                        onUploaded = (sender) =>
                        {
                            if (sender is CmdGetTransact)
                            {
                                TransactBox.TransEvent -= onUploaded;
                                var senders = sender as CmdGetTransact;
                                if (senders.TransactBox.Success)
                                {
                                    UavData auav = GlobalData.GetUavData(uavName);
                                    GisView.MyGisViewModel.SetBreakpoint(auav);
                                    GisView.MyGisViewModel.SetTempBreakID(breakPointID);
                                }
                            }
                        };
                        TransactBox.TransEvent += onUploaded;
                        // Runs at once, before the upload result arrives.
                        this.BreakSetting.SetUAVBreakMark();
                    }

                    #region 根据界面设置 发送 读取命令
                    // The waypoint checksum is taken for this UAV's name, and the free-line
                    // checksum is sent as "0" because no free line is part of this packet.
                    tranBox.FlyWayCheckSum = GlobalData.GetVerifyInfo(task.UAVName, (int)GlobalData.emPktType.CMD_WAY_TYPE);
                    // The command list and the encoded bytes both travel in the box.
                    tranBox.FreeLineCheckSum = "0";
                    tranBox.TaskName = task.UAVName;
                    tranBox.TransType = emTransType.WRITE_NAV_TASK;
                    tranBox.Cmds = command;
                    tranBox.bytes = bytes;
                    tranBox.UObjNameList = new List<string> { task.UAVName };
                    //等待上传完成
                    var transActiviy = new CmdSetTransact(tranBox);
                    // Completion is reported through TranMissionDoneMsg; adding it again on a later
                    // upload keeps it registered once.
                    TranAct.AddSyncHandlerDelegate(TransType.CMD_DESTINATION, this.TranMissionDoneMsg);
                    TranAct.SubmitTran(transActiviy);
                    #endregion
                    break;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UploadFreeLine(PlanFreeLine freeLine)
        {
            var transFreeLine = new FlyLineGetTransact();
           
            TransactBox tranBox = new TransactBox();
        
            switch (UAVAdmin.CurUav?.UavType)
            {
                case UAVTYPE.FIXEDWING:
                    {
                        // Free-line points are filtered by the same uplink command list as
                        // waypoint tasks.
                        var flyLine = transFreeLine.UavCmdBaseToBytes(freeLine.LstPoint.FindAll(i =>
                       Component.Global.WpCmd.Cmds_AvaliableUplink.Contains(i.CmdId)));

                        string uavName = freeLine.UAVName;
                        #region //根据界面设置 发送 读取命令
                        // Unlike a waypoint upload, this box carries both the waypoint and the
                        // free-line checksum.
                        tranBox.FlyWayCheckSum = GlobalData.GetVerifyInfo(uavName, (int)GlobalData.emPktType.CMD_WAY_TYPE);
                        tranBox.FreeLineCheckSum = GlobalData.GetVerifyInfo(uavName, (int)GlobalData.emPktType.FLYLINE_TYPE);
                        tranBox.TaskName = uavName;
                        tranBox.TransType = emTransType.WRITE_NAV_TASK;
                        tranBox.Cmds = flyLine;
                        //等待上传完成
                        var transActiviy = new FlyLineSetTransact(tranBox);
                        // Completion is reported through the NAVDATA destination to the same
                        // TranMissionDoneMsg handler.
                        TranAct.AddSyncHandlerDelegate(TransType.NAVDATA_DESTINATION, this.TranMissionDoneMsg);
                        TranAct.SubmitTran(transActiviy);
                        #endregion
                        break;
                    }
                case UAVTYPE.MULTIROTOR:
                    {
                        break;
                    }
                default:
                    return;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetRtlHandler(TransactBase sender)
        {
            if (sender is CmdSetTransact)
            {
                sender.SuccessAct();//执行处理方法
                var senders = sender as CmdSetTransact;
                TransactBox.TransEvent -= SetRtlHandler;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TranMissionErrMsg(TransactBase sender)
        {
            if (sender is CmdSetTransact)
            {
                var senders = sender as CmdSetTransact;
                if (!senders.TransactBox.Success)
                {
                    return;
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TranMissionDoneMsg(TransactBase sender)
        {
            var senders = sender as CmdSetTransact;
            if (!senders.TransactBox.Success)
            {
                    string info = string.Format("{0}发送航线异常", senders.TransactBox.UObjNameList.First());
                    PopupShowAdorner.DangerMessageRightBox showMsg = ((Color color, string title,List<string> lstuav,
                        string subTitle, string msg, double left, double bottom, PopupShowAdorner.PopupShowAdornerMode emMode) =>
                    {
                        var adorner = new PopupShowAdorner(GisView.MyGisView.MaxFrame,
                            color, title, subTitle, msg, lstuav, left, bottom, emMode);
                        return adorner.Content;
                    });
                    DoEvents.PostMsgToDrone(showMsg(Brushes.Red.Color, "错误⚠", new List<string> { senders.TransactBox.UObjNameList.First() },"上传状态", info , 50, 100, PopupShowAdorner.PopupShowAdornerMode.TimeSet));

                    // Fixed-wing also gets a text message with the waypoint checksum. Multirotor
                    // and other types get only the popup.
                    switch (UAVAdmin.CurUav?.UavType)
                    {
                        case UAVTYPE.FIXEDWING:
                            DoEvents.PostMsgToDrone(string.Format("{0}发送{1}异常", senders.TransactBox.UObjNameList.First(), senders.TransactBox.FlyWayCheckSum));
                            break;
                        case UAVTYPE.MULTIROTOR:
                            break;
                        default:
                            return;
                    }
                    return;
            }
            else
            {

                PopupShowAdorner.DangerMessageRightBox showMsg =
                      ((Color color, string title,List<string> lstuav,
                        string subTitle, string msg, double left, double bottom, PopupShowAdorner.PopupShowAdornerMode emMode) =>
                   {
                       var adorner = new PopupShowAdorner(GisView.MyGisView.MaxFrame,
                           color, title, subTitle, msg, lstuav, left, bottom, emMode);
                       return adorner.Content;
                   });
           
                    //删除没发出去的任务文件
                    UavData uavData = new UavData
                    {
                        UAVName = senders.TransactBox.UObjNameList[0],
                        WayPointList = senders.TransactBox.Cmds.Cast<CommandInfo>().ToList()
                    };
                    // A missing waypoint list or a null polyline list ends the method before the
                    // success popup is posted.
                    if (uavData.WayPointList == null)
                    {
                        return;
                    }
                    var lstFlightlines = GlobalData.GetMultiPolyLine(uavData.UAVName);

                    if (lstFlightlines == null)
                    {
                        return;
                    }
                    string mid = null;
                    // Each stored polyline is turned into text and looked for in the sent waypoint
                    // list. One match is enough to keep them.
                    foreach (var flightLine in lstFlightlines)
                    {
                        string line = flightLine.UavCmdBaseToString(GlobalData.GetFlightLineByAV(uavData.UAVName));
                        if (uavData.WayPointList.Contains(line)) mid = uavData.UAVName;
                    }

                    // When no polyline matches, all stored polylines for this UAV are removed.
                    if (null == mid)
                    {
                        GlobalData.RemoveMultiPolyLine(uavData.UAVName);
                    }
                    DoEvents.PostMsgToDrone(showMsg(Brushes.BlueViolet.Color, "提示⚠",new List<string> { senders.TransactBox.UObjNameList.First() },"上传状态", senders.TransactBox.UObjNameList.First() + "任务上传成功", 50, 100, PopupShowAdorner.PopupShowAdornerMode.TimeSet));
            }


        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnExpanded(object sender, RoutedEventArgs e)
        {
            Expander exp = sender as Expander;
            if (exp != null)
            {
                if (exp.IsExpanded)
                {
                    if (null != this.GridWizard.Children)
                    {
                        int currIndex = 0;
                        int maxZIndex = 0;

                        for (int i = 0; i < this.GridWizard.Children.Count; i++)
                        {
                            if (this.GridWizard.Children[i] is Expander)
                            {
                                Expander expTmp = (Expander)this.GridWizard.Children[i];

                                if (expTmp.IsExpanded)
                                {
                                    currIndex = Panel.GetZIndex(expTmp);
                                }
                                else
                                {
                                    if (maxZIndex < Panel.GetZIndex(expTmp))
                                    {
                                        maxZIndex = Panel.GetZIndex(expTmp);
                                    }
                                }
                            }
                        }
                        Panel.SetZIndex(exp, (maxZIndex + 1));

                        #region  处理上下切换按钮
                        // The tag must be one character followed by a number: "F5" gives 5 and
                        // "V12" gives 12. A null or non-numeric tag throws.
                        int currExpIndex = int.Parse(exp.Tag.ToString().Substring(1));
                        // When the index equals _mCurExpIndex, the buttons are left as they are.
                        if (currExpIndex != _mCurExpIndex)
                        {
                            ChangeButton(currExpIndex);
                        }
                        #endregion
                    }
                }
            }
        }
    }
}
