/*
 * Lets the user set the take-off altitude and the fixed return-to-launch altitude of the selected
 * aircraft, each capped by a per-type maximum. Init subscribes to the selected item's
 * transaction-end event, calls InitMaxAlt to set the cap and the control maximums, then shows the
 * stored TakeoffAlt and RtlAlt. A button click checks the connection and the cap before writing
 * the field. When the aircraft's feedback arrives, OnWriteField stores the confirmed value in the
 * public field and the box. ResetLineSpeed rebuilds the speed-change commands of a task line.
 */
using System;
using System.Collections.Generic;
using Component.UAV;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using HostShare.Service;
using Component.GIS;
using Component.Survey;
using Component.UObj;
using GMap.NET;
using GMap.NET.WindowsPresentation;
using MahApps.Metro;
using MahApps.Metro.Controls;

namespace GISView.Wizard
{
    /// <summary>
    /// TransAltSetting.xaml 的交互逻辑
    /// </summary>
    public partial class TransAltSetting : UserControl
    {
        /// <summary>
        /// Hold the last values confirmed by aircraft feedback, or values set from outside; Init
        /// and SetValues copy them into the boxes.
        /// </summary>
        public float TakeoffAlt, RtlAlt;
        /// <summary>
        /// Set by InitMaxAlt; both setters reject any value above it.
        /// </summary>
        private float _mMaxAlt; //最大飞行高度
        private string _mItemName;
        private string _mPlanName;
        private string _mTaskName;
        public TransAltSetting()
        {
            InitializeComponent();
        }

        public void Init()
        {
            if (UAV.SelectedItem != null)
            {
                // Removing before adding keeps repeated Init calls on the same item from attaching
                // the handler more than once.
                UAV.SelectedItem.EvTransactEnd -= OnTransactEnd;
                UAV.SelectedItem.EvTransactEnd += OnTransactEnd;
            }
            // InitMaxAlt resets both boxes to 10 and 60, so the stored altitudes have to be
            // assigned after it, as the next two lines do.
            this.InitMaxAlt();
            NumTakeOffAlt.Value = TakeoffAlt;
            NumHomewardAlt.Value = RtlAlt;
        }

        /// <summary>
        /// 按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBtnClick(object sender, RoutedEventArgs e)
        {
            Button senderBtn = (Button)e.Source;
            string btnName = senderBtn.Name;
            switch (btnName)
            {
                case "BtnTakeOffAlt":
                    this.SetTakeOffAlt();
                    break;
                case "BtnHomeWardAlt":
                    this.SetRtlAlt();
                    break;
            }
        }

        /// <summary>
        /// 设置起飞高度
        /// </summary>
        private void SetTakeOffAlt()
        {
            if (!UAV.IsSelectedConnected())
            {
                return;
            }
            // Example: on a MAV5_1 the cap is 120, so 150 is refused with a message and nothing is
            // sent, while 120 itself passes.
            if (NumTakeOffAlt.Value > _mMaxAlt)
            {
                MessageBox.Show("起飞高度超过最大高度", "提示");
                return;
            }
            // The box keeps the typed value; TakeoffAlt changes only once OnWriteField sees the
            // aircraft's feedback.
            UAV.SelectedItem.SetValue<float>(MissionItem.FieldIndex.ALT_TAKEOFF, (float)NumTakeOffAlt.Value);
        }

        /// <summary>
        /// 设置返航高度－RTL固定高度
        /// </summary>
        private void SetRtlAlt()
        {
            if (!UAV.IsSelectedConnected())
            {
                return;
            }
            if (NumHomewardAlt.Value > _mMaxAlt)
            {
                MessageBox.Show("返航高度超过最大高度", "提示");
                return;
            }
            UAV.SelectedItem.SetValue(MissionItem.FieldIndex.SETTING_RTLALT, (float)(NumHomewardAlt.Value));
        }

        /// <summary>
        /// Marshals the handler onto the control's dispatcher so the boxes and fields are updated
        /// on its thread.
        /// </summary>
        private void OnTransactEnd(UAVItem sender, TransactBase trans) => Dispatcher.BeginInvoke((Action)(() => OnWriteField(trans)));

        public void SetValues()
        {
            NumTakeOffAlt.Value = TakeoffAlt;
            NumHomewardAlt.Value = RtlAlt;
        }

        /// <summary>
        /// Recomputes the cap and returns both boxes to their defaults without touching TakeoffAlt
        /// or RtlAlt.
        /// </summary>
        public void UnchkGridChkbox()
        {
            InitMaxAlt();
        }

        private void OnWriteField(TransactBase sender)
        {
            switch (sender.Id)
            {
                case MissionItem.FieldIndex.ALT_TAKEOFF:
                    // Only confirmed feedback updates the stored value, so SetValues later
                    // restores what the aircraft accepted and not what was typed.
                    if (sender.IsFeedback)
                    {
                        TakeoffAlt = sender.Val.FloatVal;
                        NumTakeOffAlt.Value = TakeoffAlt;
                    }
                    break;
                case MissionItem.FieldIndex.SETTING_RTLALT:
                    if (sender.IsFeedback)
                    {
                        RtlAlt = sender.Val.FloatVal;
                        NumHomewardAlt.Value = RtlAlt;
                    }
                    break;
                default:
                    break;
            }
        }



        /// <summary>
        /// Drops every speed-change command from the line. Only a cover line with a positive
        /// QwerySpeed gets a new one, which is inserted first and then sorted with the rest in
        /// ascending Id order.
        /// </summary>
        private void ResetLineSpeed(TaskLine line)
        {
            line.CmdList.RemoveAll(delegate (TaskCmd cmd) { return cmd is TaskChangeSpd; });
            if (line.LineType == LINE_TYPE.LINE_COVER && (line.QwerySpeed > 0.0))
            {
                line.CmdList.Insert(0, new TaskChangeSpd(line.QwerySpeed));
                line.CmdList.Sort(delegate (TaskCmd c1, TaskCmd c2)
                {
                    return c1.Id - c2.Id;
                });
                // After sorting, a speed change with no PreCmd in the second slot is bound to 90
                // percent of the maximum flight speed at zero distance from the line. Its own
                // command list is then replaced by that bound command alone. Example: a MaxFlySpd
                // of 10 gives a bound speed of 9.
                if (line.CmdList.Count > 1)
                {
                    TaskCmd cmd = line.CmdList[1];
                    if ((cmd is TaskChangeSpd) && (cmd.PreCmd == null))
                    {
                        cmd.DistToLine = 0.0;
                        cmd.PreCmd = ((TaskChangeSpd)cmd).Bind(UAV.SelectedItem.Multiture.MaxFlySpd * 0.9);
                        cmd.Action = CmdAction.AddAction;
                        cmd.CmdList.Clear();
                        cmd.CmdList.Add(cmd.PreCmd);
                    }
                }
            }
        }

        private void InitMaxAlt()
        {
            // All three listed types share the same limit of 120; the list holds one entry per
            // case.
            List<float> list = new List<float>{ 120, 120, 120 };
            UAVTYPE utype = UAV.SelectedItem.UavType;
            // For any other type the control maximums do not change and the limit follows them.
            switch (utype)
            {
                case UAVTYPE.MAV5_1:
                    _mMaxAlt = list[0];
                    NumHomewardAlt.Maximum = _mMaxAlt;
                    NumTakeOffAlt.Maximum = _mMaxAlt;
                    break;
                case UAVTYPE.SOLO:
                    _mMaxAlt = list[1];
                    NumHomewardAlt.Maximum = _mMaxAlt;
                    NumTakeOffAlt.Maximum = _mMaxAlt;
                    break;
                case UAVTYPE.Plane:
                    _mMaxAlt = list[2];
                    NumHomewardAlt.Maximum = _mMaxAlt;
                    NumTakeOffAlt.Maximum = _mMaxAlt;
                    break;
                default:
                    // Example: control maximums of 500 and 300 give a cap of 300, so both setters
                    // refuse anything above 300.
                    _mMaxAlt = (float)Math.Min(NumTakeOffAlt.Maximum, NumHomewardAlt.Maximum);
                    break;
            }
            // Both boxes are reset to 10 and 60 on every call, including calls from
            // UnchkGridChkbox.
            NumTakeOffAlt.Value = 10;
            NumHomewardAlt.Value = 60;
        }
    }

}
