using System;
using Component.UAV;

namespace GISView.Wizard
{
    /// <summary>
    /// The aircraft's camera, for the camera check: Snap(Start) makes the aircraft fire it once
    /// (its camera test); the status follows the answer and each fired snap is counted.
    /// </summary>
    public class GimbalCam
    {
        private readonly UAVItem _mUav;

        public GimbalCam(UAVItem uav)
        {
            _mUav = uav;
        }

        public GimbalCamStatus SnapStatue { get; private set; } = GimbalCamStatus.Start;

        public int SnapCount { get; private set; }

        public TimeSpan SnapInterval { get; set; } = TimeSpan.FromSeconds(2);

        public void RestSnapCount()
        {
            SnapCount = 0;
            SnapStatue = GimbalCamStatus.Start;
        }

        public void Snap(GimbalCamStatus status)
        {
            if (status != GimbalCamStatus.Start)
            {
                SnapStatue = status;
                return;
            }
            if (!_mUav.IsConnected)
            {
                SnapStatue = GimbalCamStatus.NotConnect;
                return;
            }
            SnapStatue = GimbalCamStatus.Snaping;
            var trans = _mUav.NewTransactCamTest();
            trans.EvTransactDone += sender =>
            {
                if (trans.TransactSucc)
                    SnapCount++;
                SnapStatue = trans.TransactSucc ? GimbalCamStatus.End : GimbalCamStatus.TakeSnapFail;
            };
            _mUav.BeginTransact(trans);
        }
    }
}
