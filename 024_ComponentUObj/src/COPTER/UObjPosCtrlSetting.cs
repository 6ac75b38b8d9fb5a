/*
 * Holds two single-precision floats and one unsigned 16-bit value in the Member struct and passes
 * UOBJ_COPTER_POSCTRLSETTING_ID to the base constructor. All get and set overrides hand their
 * arguments to UObjBase unchanged, so this class only adds the type code and the field layout.
 */
namespace Component.UObj.COPTER
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    public class UObjPosCtrlSetting : UObjBase
    {
        /// <summary>
        /// A new object starts with VP, HP and JerkLim all zero, because a struct field is
        /// zero-initialised.
        /// </summary>
        public MemberVar Member;
    
        [MethodImpl(MethodImplOptions.NoInlining)] private void InitMetaData() { }
        [MethodImpl(MethodImplOptions.NoInlining)] public UObjPosCtrlSetting() : base(UObjType.UOBJ_COPTER_POSCTRLSETTING_ID) { }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        public override bool SetValue(byte memId , byte [ ] newVal , int startIndex) { return base.SetValue(memId, newVal, startIndex); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetValue(byte memId , byte [ ] valBuf , int startIndex) { return base.GetValue(memId, valBuf, startIndex); }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        public override bool SetValue(byte memId , object newVal) { return base.SetValue(memId, newVal); }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        public override int GetValue(byte memId , ref object valBuf) { return base.GetValue(memId, ref valBuf); }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        public override bool SetValue(UObjBase uobj) { return base.SetValue(uobj); }
    
        /// <summary>
        /// Pack = 1 gives 10 bytes: VP at offset 0, HP at 4, JerkLim at 8. Without it the struct
        /// would be padded to 12 bytes to keep 4-byte alignment for Single.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)] public struct MemberVar
        {
            public Single VP;
            public Single HP;
            public UInt16 JerkLim;
        }
    }

}
