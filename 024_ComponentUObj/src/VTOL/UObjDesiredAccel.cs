/*
 * Holds a three-float record under the VTOL desired-accel type ID and leaves all member access to
 * UObjBase. Each accessor override passes its arguments through unchanged and returns the base
 * result, so any change to how members are read or written belongs in the base class.
 */
namespace Component.UObj.VTOL
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    public class UObjDesiredAccel : UObjBase
    {
        public MemberVar Member;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitMetaData()
        {
        }

        /// <summary>
        /// Passes UOBJ_VTOL_DESIREDACCEL_ID to the base constructor, which is the only thing that
        /// sets this instance apart from the other records in the group.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UObjDesiredAccel() : base(UObjType.UOBJ_VTOL_DESIREDACCEL_ID)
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
            public float X;
            public float Y;
            public float Z;
        }
    }
}
