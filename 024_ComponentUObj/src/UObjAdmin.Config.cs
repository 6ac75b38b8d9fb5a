using System;
using System.Linq;

namespace Component.UObj
{
    /// <summary>
    /// The part of the admin that the parameter pages use: values by parameter name (ConfigData),
    /// whether they may be edited, and the PID loops of the vehicle type.
    /// </summary>
    public partial class UObjAdmin
    {
        private ConfigData _mConfigData;

        public ConfigData ConfigData => _mConfigData ?? (_mConfigData = new ConfigData(this));

        /// <summary>
        /// Set while the values are shown only (no aircraft to write them to).
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// The gains of PID loop pidLoop (instance of UObjPIDSetting) with the loop's description
        /// for this vehicle type (FIXEDWING, VTOL and MULTIROTOR have loops); null for a loop the type lacks.
        /// </summary>
        public PidLoopInfo GetPidLoopInfo(int pidLoop)
        {
            var names = UavType == UAVTYPE.FIXEDWING ? FIXEDWING.PidType.PidNames
                : UavType == UAVTYPE.VTOL ? VTOL.PidType.PidNames
                : UavType == UAVTYPE.MULTIROTOR ? COPTER.PidType.PidNames : new string[0];
            if (pidLoop < 0 || pidLoop >= names.Length) return null;
            var pid = ((UObjPIDSetting)Instance(typeof(UObjPIDSetting), pidLoop)).Member;
            return new PidLoopInfo
            {
                Name = UavType == UAVTYPE.FIXEDWING ? FIXEDWING.PidType.PidDesc(pidLoop)
                    : UavType == UAVTYPE.VTOL ? VTOL.PidType.PidDesc(pidLoop) : COPTER.PidType.PidDesc(pidLoop),
                Kp = pid.Kp, Ki = pid.Ki, Kd = pid.Kd, Kff = pid.Kff, Cutoff = pid.CutOff, ILimit = pid.ILimit, Max = pid.Max, Min = pid.Min
            };
        }

        /// <summary>
        /// Sets the gains of a loop of this vehicle type; false for a loop the type lacks.
        /// </summary>
        public bool SetPidLoopInfo(int pidLoop, PidLoopInfo info)
        {
            if (GetPidLoopInfo(pidLoop) == null) return false;
            var pid = (UObjPIDSetting)Instance(typeof(UObjPIDSetting), pidLoop);
            pid.Member.Kp = info.Kp;
            pid.Member.Ki = info.Ki;
            pid.Member.Kd = info.Kd;
            pid.Member.Kff = info.Kff;
            pid.Member.CutOff = info.Cutoff;
            pid.Member.ILimit = info.ILimit;
            pid.Member.Max = info.Max;
            pid.Member.Min = info.Min;
            return true;
        }

        /// <summary>
        /// Instance instId of an object class, added to the table on first use.
        /// </summary>
        public UObjBase Instance(Type type, int instId)
        {
            lock (this)
            {
                var uobj = ObjList.FirstOrDefault(o => o.GetType() == type && o.InstId == instId);
                if (uobj != null) return uobj;
                uobj = (UObjBase)Activator.CreateInstance(type, (ushort)instId);
                ObjList.Add(uobj);
                return uobj;
            }
        }
    }
}
