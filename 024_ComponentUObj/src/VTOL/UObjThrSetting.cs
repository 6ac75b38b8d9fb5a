/*
 * Holds nine single-byte settings under UOBJ_VTOL_THRSETTING_ID. As with the other records, the
 * constructor supplies the type ID, and each get or set override hands its arguments to UObjBase
 * unchanged and returns whatever the base returns.
 */
namespace Component.UObj.VTOL
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    public class UObjThrSetting : UObjBase
    {
        public MemberVar Member;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitMetaData()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UObjThrSetting() : base(UObjType.UOBJ_VTOL_THRSETTING_ID)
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

        /// <summary>
        /// Whole-object overload: the source object goes to the base as it is, with no check here
        /// that it is a UObjThrSetting.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(UObjBase uobj)
        {
            return base.SetValue(uobj);
        }

        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct MemberVar
        {
            public byte Cruise;
            public byte Climb;
            public byte Descent;
            public byte Approach;
            public byte Land;
            public byte Hover;
            public byte Idling;
            public byte Max;
            public byte SlewRate;
        }
    }
}
