/*
 * Holds six unsigned 16-bit values and three bytes in the Member struct and passes
 * UOBJ_COPTER_WPNAVSETTING_ID to the base constructor. The get and set overrides, by member id,
 * byte buffer, boxed object or whole UObjBase, all delegate unchanged to the base class.
 */
namespace Component.UObj.COPTER
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    public class UObjWpNavSetting : UObjBase
    {
        /// <summary>
        /// Member is a public field of value type, so assigning a whole new MemberVar replaces all
        /// nine values at once.
        /// </summary>
        public MemberVar Member;
    
        [MethodImpl(MethodImplOptions.NoInlining)] private void InitMetaData() { }
        [MethodImpl(MethodImplOptions.NoInlining)] public UObjWpNavSetting() : base(UObjType.UOBJ_COPTER_WPNAVSETTING_ID) { }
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
        /// Pack = 1 gives 15 bytes: Radius, Speed, SpdUp, SpdDw, AccXY and AccZ at offsets 0, 2, 4,
        /// 6, 8 and 10, then BrkPitch 12, NavAltMin 13 and YawMode 14. Default alignment would pad
        /// the struct to 16 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)] public struct MemberVar
        {
            public UInt16 Radius;
            public UInt16 Speed;
            public UInt16 SpdUp;
            public UInt16 SpdDw;
            public UInt16 AccXY;
            public UInt16 AccZ;
            public Byte BrkPitch;
            public Byte NavAltMin;
            public Byte YawMode;
        }
    }

}
