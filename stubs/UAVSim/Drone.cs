// Part of the stand-in aircraft: the drone object it holds for the operator's server (type id
// 0xD0, the layout of Component.UAV.UObjDrone), read and written like its other objects.
using System.Runtime.InteropServices;
using Component.UObj;

namespace UAVSim
{
    public class Drone : UObjBase
    {
        public const byte Type = 0xD0;

        // Intent: 1 return to launch; IntentStatus: 1 requested, 2 granted; OpStatus 2: finished.
        public const byte ReturnToLaunch = 1, Requested = 1, Granted = 2, Finished = 2;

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

        public Drone()
        {
            TypeId = Type;
        }
    }
}
