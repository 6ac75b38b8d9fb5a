/*
 * Holds the steer-state record, which mixes a float value, two byte-sized fields and two signed
 * 16-bit fields. Its constructor tags it with UOBJ_VTOL_STEERSTATE_ID, and its five accessor
 * overrides forward unchanged to UObjBase.
 */
namespace Component.UObj.VTOL
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    public class UObjSteerState : UObjBase
    {
        public MemberVar Member;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitMetaData()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UObjSteerState() : base(UObjType.UOBJ_VTOL_STEERSTATE_ID)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            return base.SetValue(memId, newVal, startIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            return base.GetValue(memId, valBuf, startIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(byte memId, object newVal)
        {
            return base.SetValue(memId, newVal);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetValue(byte memId, ref object valBuf)
        {
            return base.GetValue(memId, ref valBuf);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(UObjBase uobj)
        {
            return base.SetValue(uobj);
        }

        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct MemberVar
        {
            public float LockedCourseErr;
            /// <summary>
            /// IsCourseLocked and IsGndSteer are held as single bytes, so each takes exactly one
            /// byte of the layout and can carry any value from 0 to 255.
            /// </summary>
            public byte IsCourseLocked;
            public byte IsGndSteer;
            /// <summary>
            /// Steering and Rudder are signed, so each spans -32768 to 32767.
            /// </summary>
            public short Steering;
            public short Rudder;
        }
    }
}
