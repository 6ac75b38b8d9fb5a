using System.Windows.Threading;
using Component.UAV;
using Component.UObj;

namespace HostShare.UAV
{
    /// <summary>
    /// Sets the aircraft model of the current drone, the model its simulator flies. Start raises
    /// WriteHandle on the starting thread's dispatcher; the handler writes the model (SelectUav)
    /// and, for the models that have one, the device (SetUAVDev), then reads GetResult.
    /// </summary>
    public class TransactUavMode : TransactBase
    {
        private Status _mResult;

        public TransactUavMode(UAVTYPE uavType) : base(UAVAdmin.CurUav)
        {
            Name = "机型设置";
            UavType = uavType;
            DoneMsg += sender => _mResult = sender.CurStatus;
        }

        public UAVTYPE UavType { get; private set; }

        public TpDev Dev { get; private set; }

        /// <summary>
        /// Raised once after Start, on the dispatcher of the thread that called Start.
        /// </summary>
        public event TransactMsgHandler WriteHandle;

        /// <summary>
        /// Null until the model is written, then Success.
        /// </summary>
        public Status GetResult => _mResult;

        public void Start()
        {
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Action(() => WriteHandle?.Invoke(this)));
        }

        /// <summary>
        /// Writes the model: the drone takes the type and builds its object table for it.
        /// </summary>
        public void SelectUav(UAVTYPE uavType)
        {
            UavType = uavType;
            AttachUav.UavType = uavType;
            NotifySuccess();
        }

        /// <summary>
        /// The link device the model is flown through; kept on the drone as "TpDev".
        /// </summary>
        public void SetUAVDev(TpDev dev)
        {
            Dev = dev;
            AttachUav.Property<TpDev>("TpDev").Value = dev;
        }
    }
}
