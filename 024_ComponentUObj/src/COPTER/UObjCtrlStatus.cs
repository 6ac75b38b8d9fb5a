/*
 * Carries controller status values in a UObjBase subclass tagged with the control-status type id,
 * stored in the packed Member struct. The class adds no logic of its own: each get and set
 * override forwards to UObjBase unchanged and returns what the base returns.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;

namespace Component.UObj.COPTER
{
    public class UObjCtrlStatus : UObjBase
    {
        /// <summary>
        /// Fields sit back to back in declaration order, 4 + 4 + 4 + 2 + 1 + 1 for 16 bytes:
        /// DestAlt at 0, PosErr at 4, XTrackErr at 8, ArmedBearing at 12, YawMode at 14 and
        /// NewTargetSpd at 15. Reordering fields shifts every later offset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack =1)]
        public struct MemberVar
        {
            public uint DestAlt;
            public uint PosErr;
            /// <summary>
            /// XTrackErr is the only signed field here, so it alone can hold negative values.
            /// </summary>
            public int XTrackErr;
            public ushort ArmedBearing;

            public byte YawMode;
            public byte NewTargetSpd;
        } // MemberVar

        public MemberVar Member;

        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitMetaData()
        {
        } // InitMetadata

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UObjCtrlStatus() : base(UObjType.UOBJ_COPTER_CTRLSTATUS_ID)
        {
        } // UObjCtrlStatus constructor

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            return base.SetValue(memId, newVal, startIndex);
        } // SetValue

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            return base.GetValue(memId, valBuf, startIndex);
        } // GetValue

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(byte memId, object newVal)
        {
            return base.SetValue(memId, newVal);
        } // SetValue

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetValue(byte memId, ref object valBuf)
        {
            return base.GetValue(memId, ref valBuf);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(UObjBase uobj)
        {
            return base.SetValue(uobj);
        } // SetValue
    }
}
