/*
 * Holds one signed and two unsigned 16-bit values in the Member struct and passes
 * UOBJ_COPTER_RTLSETTING_ID to the base constructor. Each get and set override returns whatever
 * the matching UObjBase method returns, with no checks added here.
 */
namespace Component.UObj.COPTER
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    public class UObjRTLSetting : UObjBase
    {
        public MemberVar Member;
    
        [MethodImpl(MethodImplOptions.NoInlining)] private void InitMetaData() { }
        /// <summary>
        /// The constructor's only work is passing the type id. Member keeps every field at zero
        /// until a setter or direct field write changes it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] public UObjRTLSetting() : base(UObjType.UOBJ_COPTER_RTLSETTING_ID) { }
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
        /// 6 bytes with no padding: VelXY at offset 0, Alt at 2, AltFinal at 4. VelXY is the only
        /// signed field (-32768 to 32767), and Alt and AltFinal range from 0 to 65535.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)] public struct MemberVar
        {
            public Int16 VelXY;
            public UInt16 Alt;
            public UInt16 AltFinal;
        }
    }

}
