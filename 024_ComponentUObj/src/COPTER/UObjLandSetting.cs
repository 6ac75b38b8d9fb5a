/*
 * Holds six unsigned byte and 16-bit values in the public Member struct and passes
 * UOBJ_COPTER_LANDSETTING_ID to the base constructor. Every get and set override passes its
 * arguments straight to UObjBase, so all value access follows the base class.
 */
namespace Component.UObj.COPTER
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    public class UObjLandSetting : UObjBase
    {
        /// <summary>
        /// Member is a public struct field, so writing obj.Member.Speed changes the object itself,
        /// but editing a local copy of Member does not.
        /// </summary>
        public MemberVar Member;
    
        [MethodImpl(MethodImplOptions.NoInlining)] private void InitMetaData() { }
        [MethodImpl(MethodImplOptions.NoInlining)] public UObjLandSetting() : base(UObjType.UOBJ_COPTER_LANDSETTING_ID) { }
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
        /// Sequential layout with Pack = 1 keeps field order and adds no padding, giving 10 bytes:
        /// Repos at offset 0, AbortThr 1, StartAlt 2, Speed 4, AccXY 6, AccZ 8.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)] public struct MemberVar
        {
            public Byte Repos;
            public Byte AbortThr;
            public UInt16 StartAlt;
            public UInt16 Speed;
            public UInt16 AccXY;
            public UInt16 AccZ;
        }
    }

}
