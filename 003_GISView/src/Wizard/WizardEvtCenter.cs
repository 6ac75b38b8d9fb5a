using System;
using Component.Survey;
using GMap.NET;

namespace GISView.Wizard
{
    /// <summary>
    /// The wizard's events: the wizard opened (OnWizardEvent, by the map panel), a task selected
    /// (the map panel's task panel), a combination selected (nothing in this program selects
    /// one), the start point page shown or hidden (the break page's choice), a mission uploaded
    /// (OP mode), and the start point the operator is asked to click on the map
    /// (SendStartPointSetTip), which the map panel sets (SetStartPoint).
    /// </summary>
    public class WizardEvtCenter
    {
        public delegate void TaskSelectHandler(PlanTask task, bool showSetting);

        public delegate void CombineSelectHandler(PlanCombine combine);

        public delegate void ShowStartPointHandler(bool isShow);

        public event TaskSelectHandler OnTaskSelectEvent;

        public event CombineSelectHandler OnCombineSelectEvent;

        public event ShowStartPointHandler OnShowStartPointEvent;

        public event EventHandler<MissionChangeArgs> OnMissionChangeEvent;

        public event Action<string> OnWizardEvent;

        public WizardEvtCenter()
        {
            BreakSetting.ShowStartPointEvent += (sender, isShow) => OnShowStartPointEvent?.Invoke(isShow);
            TransactBox.TransEvent += trans =>
            {
                if (trans is CmdSetTransact set && trans.TransactSucc)
                    OnMissionChangeEvent?.Invoke(this, new MissionChangeArgs { mode = HostMode.OP, mMission = set.TransactBox?.Cmds });
            };
        }

        /// <summary>
        /// The start point set on the map; empty until one is.
        /// </summary>
        public PointLatLng StartPoint { get; set; } = new PointLatLng();

        /// <summary>
        /// The slot (A-D) of the start point the next click on the map sets; null when no click is
        /// awaited.
        /// </summary>
        public string PendingSlot { get; private set; }

        public void OpenWizard(string name) => OnWizardEvent?.Invoke(name);

        public void TaskSelect(PlanTask task, bool showSetting) => OnTaskSelectEvent?.Invoke(task, showSetting);

        public void SendStartPointSetTip(string uavSlot, StartPos pos)
        {
            PendingSlot = uavSlot;
        }

        /// <summary>
        /// The click awaited: the point becomes the start point, marked on the map.
        /// </summary>
        public void SetStartPoint(PointLatLng point)
        {
            if (PendingSlot == null) return;
            StartPoint = point;
            PendingSlot = null;
            GisView.MyGisViewModel.SetTempPoint($"{point.Lat:F7},{point.Lng:F7}");
        }
    }
}
