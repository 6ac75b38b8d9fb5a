using System.Windows;
using System.Windows.Controls;
using Component.UAV;
using HostShare.UAV;

namespace GISView
{
    /// <summary>
    /// The guide commands of GuideForm: DoGuide guides the selected aircraft to the form's point
    /// (height and radius from the form), QuitGuide ends the guide. Each step is shown in
    /// LabStatus; a successful end raises DoGuideEvt (with the point) or QuitGuideEvt on the
    /// form's thread.
    /// </summary>
    public class GuideView
    {
        public Button BtnCopterLand { get; set; }

        public TextBlock LabStatus { get; set; }

        public event TransactBase.TransactMsgHandler DoGuideEvt;

        public event TransactBase.TransactMsgHandler QuitGuideEvt;

        public void DoGuide()
        {
            if (!(Window.GetWindow(LabStatus) is GuideForm form) || !HasUav()) return;
            UAVUtil.DoGUIDE(form.Lat, form.Lng, form.NumAlt.Value ?? 0, (uint)(form.NumRadius.Value ?? 0), trans =>
            {
                trans.Lat = form.Lat;
                trans.Lng = form.Lng;
                OnTransMsg(trans, DoGuideEvt);
            });
        }

        public void QuitGuide()
        {
            if (HasUav())
                UAVUtil.QuitGUIDE(trans => OnTransMsg(trans, QuitGuideEvt));
        }

        private bool HasUav()
        {
            if (UAVAdmin.CurUav?.IsConnected == true) return true;
            LabStatus.Text = "设备连接失败 !!!";
            return false;
        }

        private void OnTransMsg(TransactBase trans, TransactBase.TransactMsgHandler done)
        {
            var end = trans.State.Event == TransEvent.END;
            LabStatus.Dispatcher.Invoke(() =>
            {
                LabStatus.Text = end ? $"{trans.Name}: {(trans.TransactSucc ? "成功" : trans.RspError)}" : trans.StepInfo;
                if (end && trans.TransactSucc) done?.Invoke(trans);
            });
        }
    }
}
