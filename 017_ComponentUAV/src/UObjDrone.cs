using System.Collections.Generic;
using System.Runtime.InteropServices;
using Component.UObj;

namespace Component.UAV
{
    /// <summary>
    /// The drone object an aircraft holds for the operator's server (type id Type): who it is, its
    /// authorization state, how its operation stands, what it asks for (Intent with its status and
    /// point: IntentParam5 latitude, IntentParam6 longitude in degree, IntentParam7 height in m)
    /// and its mission summary.
    /// </summary>
    public class UObjDrone : UObjBase, IUObj_Drone
    {
        public const byte Type = 0xD0;

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public uint SN;
            public uint State;
            public uint InsureSec;
            public byte OpStatus;
            public byte Intent;
            public byte IntentStatus;
            public double IntentParam5;
            public double IntentParam6;
            public double IntentParam7;
            public uint TimeFlySec;
            public uint MisVer;
        }

        public MemberVar Member = new MemberVar();

        public UObjDrone()
        {
            TypeId = Type;
        }

        public DroneState D_State => new DroneState { State = Member.State, InsureSec = Member.InsureSec };

        public OpStatus D_OpStatus => new OpStatus { Status = (OpStatus.eStatus)Member.OpStatus };

        public DroneIdentity D_Identity => new DroneIdentity { SN = Member.SN, InstId = InstId };

        public MissionSummary_Cmd D_MissionSummary => new MissionSummary_Cmd { timeFlySec = Member.TimeFlySec, misVer = Member.MisVer };

        Dictionary<string, FieldVar> IUObj_Drone.FieldsTable => this.FieldsTable;
    }
}
