/*
 * Holds throttle settings in a UObjBase subclass tagged with the throttle-setting type id, stored
 * as two bytes in the packed Member struct. Every get and set override hands its arguments to
 * UObjBase untouched, so value handling rests with the base class alone.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;

namespace Component.UObj.COPTER
{
    public class UObjThrSetting : UObjBase
    {
        // 先頭のuint版Verは不要
        [StructLayout(LayoutKind.Sequential, Pack =1)]
        public struct MemberVar
        {
            /// <summary>
            /// Each value is a byte, which limits it to the range 0 to 255.
            /// </summary>
            public byte Hover;
            public byte Idling;
        } // MemberVar

        /// <summary>
        /// With Pack = 1 the marshaled MemberVar is 2 bytes, with Hover at offset 0 and Idling at
        /// offset 1.
        /// </summary>
        public MemberVar Member;

        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitMetaData()
        {
        } // InitMetadata

        /// <summary>
        /// Both Member fields start at zero in a new instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UObjThrSetting() : base(UObjType.UOBJ_COPTER_THRSETTING_ID)
        {
        } // UObjThrSetting constructor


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
