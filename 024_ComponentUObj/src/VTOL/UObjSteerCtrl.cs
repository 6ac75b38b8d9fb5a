/*
 * Holds the steer-ctrl record for the VTOL group, made of one 16-bit unsigned value and two
 * single-byte fields. Construction tags the instance with UOBJ_VTOL_STEERCTRL_ID, and every get
 * and set override forwards to UObjBase and returns its result.
 */
namespace Component.UObj.VTOL
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    public class UObjSteerCtrl : UObjBase
    {
        public MemberVar Member;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitMetaData()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UObjSteerCtrl() : base(UObjType.UOBJ_VTOL_STEERCTRL_ID)
        {
        }

        /// <summary>
        /// Byte-buffer overload: memId, newVal and startIndex reach the base unchanged, and no
        /// offset or length is adjusted here.
        /// </summary>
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
            public ushort GndSteerRate;
            public byte GndSteerAlt;
            public byte MinGndSpd;
        }
    }
}
