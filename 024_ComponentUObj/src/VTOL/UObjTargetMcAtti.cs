/*
 * Holds a three-component target under UOBJ_VTOL_TARGETMCATTI_ID. Reading and writing its members
 * is left entirely to UObjBase, because every override forwards its arguments and returns the base
 * result.
 */
namespace Component.UObj.VTOL
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    public class UObjTargetMcAtti : UObjBase
    {
        public MemberVar Member;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitMetaData()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UObjTargetMcAtti() : base(UObjType.UOBJ_VTOL_TARGETMCATTI_ID)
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
            /// <summary>
            /// Roll and Pitch are signed 16-bit values (-32768 to 32767) while Yaw is unsigned (0
            /// to 65535). The same two raw bytes, for example 0xFFFF, therefore read as -1 for Roll
            /// but 65535 for Yaw.
            /// </summary>
            public short Roll;
            public short Pitch;
            public ushort Yaw;
        }
    }
}
