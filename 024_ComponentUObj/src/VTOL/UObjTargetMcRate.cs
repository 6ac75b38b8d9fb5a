/*
 * Holds four signed 16-bit values under UOBJ_VTOL_TARGETMCRATE_ID. Its overrides add no behaviour
 * of their own: each passes memId, buffers, values or another UObjBase straight to the base
 * implementation.
 */
namespace Component.UObj.VTOL
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    public class UObjTargetMcRate : UObjBase
    {
        public MemberVar Member;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitMetaData()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UObjTargetMcRate() : base(UObjType.UOBJ_VTOL_TARGETMCRATE_ID)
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

        /// <summary>
        /// valBuf is passed by ref, so whatever the base assigns to it reaches the caller, and the
        /// int result is the base's own.
        /// </summary>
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
            public short Roll;
            public short Pitch;
            public short Yaw;
            public short DesY;
        }
    }
}
