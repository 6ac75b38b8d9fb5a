/*
 * Holds circle-flight settings in a UObjBase subclass tagged with the circle-setting type id, with
 * the values kept in the packed Member struct. All five get and set overrides pass their arguments
 * straight to UObjBase and return its result, adding no checks of their own.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;

namespace Component.UObj.COPTER
{
    public class UObjCircleSetting : UObjBase
    {
        // 先頭のuint版Verは不要
        [StructLayout(LayoutKind.Sequential, Pack =1)]
        public struct MemberVar
        {
            public ushort Radius;
            /// <summary>
            /// Rate is signed, so it ranges from -128 to 127, while Radius is unsigned and ranges
            /// from 0 to 65535.
            /// </summary>
            public sbyte Rate;
        } // MemberVar

        /// <summary>
        /// With Pack = 1 the marshaled MemberVar is 3 bytes, 2 for Radius at offset 0 and 1 for
        /// Rate at offset 2; default packing would pad it to 4.
        /// </summary>
        public MemberVar Member;

        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitMetaData()
        {
        } // InitMetadata

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UObjCircleSetting() : base(UObjType.UOBJ_COPTER_CIRCLESETTING_ID)
        {
        } // UObjCircleSetting constructor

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
