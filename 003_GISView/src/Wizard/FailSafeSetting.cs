/*
 * Lets the user view and write two fail-safe parameters of the selected aircraft, fields 13000 and
 * 13001, through two numeric boxes. Init binds the control to the selected UAVItem's
 * transaction-end event. A button click sends a box's value to the aircraft. Only when the
 * aircraft's feedback arrives does OnWriteHandle put the confirmed value back into the box, on the
 * UI thread. SetValues fills the boxes from values already held locally, and UnchkChkbox clears
 * them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Component.UAV;
using HostShare.Service;
using Component.UObj;
using Component.GIS;
using GMap.NET;
using GMap.NET.WindowsPresentation;
using HostShare;
using Component.Share;

namespace GISView.Wizard
{
    /// <summary>
    /// FailSafeSetting.xaml 的交互逻辑
    /// </summary>
    public partial class FailSafeSetting : UserControl
    {
        private string _mParaName;
        private string _mParaValue;
        private uint _mFieldId;
        private UInt16 _mFieldVal;
        private UAVItem _mUavItem;
        private List<string> _mSetPara;
        public FailSafeSetting()
        {
            InitializeComponent();
        }

        public void Init()
        {
            // Detaching from the previously bound item before rebinding keeps a repeated Init from
            // subscribing twice. It also stops events from an item that is no longer selected from
            // reaching this control.
            if (_mUavItem != null)
                _mUavItem.EvTransactEnd -= OnTransactEnd;
            _mUavItem = UAV.SelectedItem;
            if (_mUavItem != null)
                _mUavItem.EvTransactEnd += OnTransactEnd;
        }

        /// <summary>
        /// Runs the handler through the dispatcher so the numeric boxes are only touched on the
        /// control's own thread, whatever thread raises the event.
        /// </summary>
        private void OnTransactEnd(UAVItem sender, TransactBase trans) => Dispatcher.BeginInvoke((Action)(() => OnWriteHandle(trans)));

        /// <summary>
        /// The values the ground holds of the aircraft.
        /// </summary>
        public void SetValues()
        {
            // A null item, a missing value or a value that is not IConvertible yields null, which
            // leaves the box empty instead of showing a default.
            NumVol.Value = (_mUavItem?.UObjAdmin.GetValue(13000) as IConvertible)?.ToDouble(null);
            NumTime.Value = (_mUavItem?.UObjAdmin.GetValue(13001) as IConvertible)?.ToDouble(null);
        }

        public void UnchkChkbox()
        {
            NumVol.Value = null;
            NumTime.Value = null;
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
                case "BtnVol":
                    {
                        if (!UAV.IsSelectedConnected())
                        {
                            return;
                        }
                        // An empty box is first filled with 10, so the value sent and the value
                        // shown agree.
                        if (NumVol.Value == null)
                        {
                            NumVol.Value = 10;
                        }
                        // The box is not updated here; it changes again only when the aircraft's
                        // feedback reaches OnWriteHandle.
                        UAV.SelectedItem.SetValue(13000, (float)NumVol.Value);
                        break;
                    }
                case "BtnTime":
                    {
                        if (!UAV.IsSelectedConnected())
                        {
                            return;
                        }
                        if (NumTime.Value == null)
                        {
                            NumTime.Value = 10;
                        }
                        UAV.SelectedItem.SetValue(13001, (float)NumTime.Value);
                        break;
                    }
            }
        }

        private void OnWriteHandle(TransactBase sender)
        {
            switch (sender.Id)
            {
                case 13000:  //电压失效保护
                    // Transactions without feedback are ignored, so the box keeps whatever the
                    // user typed until a confirmed value arrives.
                    if (sender.IsFeedback)
                    {
                        NumVol.Value = sender.Val.FloatVal;
                    }
                    break;
                case 13001:  //时间失效保护
                    if (sender.IsFeedback)
                    {
                        NumTime.Value = sender.Val.FloatVal;
                    }
                    break;
            }
        }
    }


}
