/*
 * Holds two signed and two unsigned 16-bit values plus one byte in the Member struct and passes
 * UOBJ_COPTER_LOITERSETTING_ID to the base constructor. The get and set overrides add no logic and
 * forward every argument unchanged to UObjBase.
 */
namespace Component.UObj.COPTER
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    public class UObjLoiterSetting : UObjBase
    {
        public MemberVar Member;
    
        [MethodImpl(MethodImplOptions.NoInlining)] private void InitMetaData() { }
        [MethodImpl(MethodImplOptions.NoInlining)] public UObjLoiterSetting() : base(UObjType.UOBJ_COPTER_LOITERSETTING_ID) { }
        /// <summary>
        /// NoInlining stops the JIT from inlining this override into its callers, while the call
        /// still ends in the base method with the same arguments.
        /// </summary>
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
        /// Pack = 1 makes the struct 9 bytes, with VelXY at offset 0, VelZ 2, AccXY 4, AccZ 6 and
        /// BrkRatio 8. Default alignment would add one trailing byte and make it 10.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)] public struct MemberVar
        {
            public Int16 VelXY;
            public Int16 VelZ;
            public UInt16 AccXY;
            public UInt16 AccZ;
            public Byte BrkRatio;
        }
    }

}
