using Component.Transact;
using Component.UAV;
using HostShare.Service;

namespace GISView
{
    /// <summary>
    /// Takeoff and wait: arms the aircraft, takes off to Altitude (m above home), then holds it
    /// over Lat/Lng within Radius (m) by a guide command. Each step starts when the one before
    /// succeeded; a failed step ends it and is logged.
    /// </summary>
    public class SecondsWaitTrans
    {
        public double Lat { get; set; }

        public double Lng { get; set; }

        public float Altitude { get; set; }

        public float Radius { get; set; }

        /// <summary>
        /// The aircraft the steps go to (Status.GetViaAgent sets it).
        /// </summary>
        public UAVItem Uav { get; set; }

        public void AutoTakeoff()
        {
            var uav = Uav;
            var arm = uav.NewTransactArm(true);
            arm.EvTransactDone += a =>
            {
                if (!Succeeded(arm)) return;
                var takeoff = uav.NewTransactTakeoff(Altitude, uav.UsrCmd.Speed);
                takeoff.EvTransactDone += t =>
                {
                    if (!Succeeded(takeoff)) return;
                    var guide = new TransactSetGuide(uav);
                    guide.SetPara(Lat, Lng, Altitude, false, (uint)Radius);
                    guide.EvTransactDone += g => Succeeded(guide);
                    uav.BeginTransact(guide);
                };
                uav.BeginTransact(takeoff);
            };
            uav.BeginTransact(arm);
        }

        private static bool Succeeded(TransactBase trans)
        {
            if (!trans.TransactSucc)
                LogHelper.WriteLog(LogHelper.LogType.Warn, $"起飞等待: {trans.Name}失败 {trans.RspError}");
            return trans.TransactSucc;
        }
    }
}
