/*
 * Defines the airframe data object, a UObjBase subclass tagged with the airframe type id, whose
 * state is one packed byte in Member. Every get and set override passes its arguments unchanged to
 * UObjBase and returns the base's result, so all reading and writing goes through the base class.
 */
using System.Data.SqlTypes;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;

namespace Component.UObj.COPTER
{
    public class UObjAirframe : UObjBase
    {
        /// <summary>
        /// Sequential layout with Pack = 1 keeps the marshaled struct at exactly one byte, with
        /// fields in declaration order and no padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public byte Geometry;
        } // MemberVar

        public MemberVar Member;

        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitMetaData()
        {
        } // InitMetadata


        /// <summary>
        /// Hands the airframe type id to the base constructor, and Member starts at zero as a
        /// default struct.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UObjAirframe() : base(UObjType.UOBJ_COPTER_AIRFRAME_ID)
        {
        } // UObjAirframe constructor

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
        } // GetValue

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(UObjBase uobj)
        {
            return base.SetValue(uobj);
        } // SetValue
    }
}
