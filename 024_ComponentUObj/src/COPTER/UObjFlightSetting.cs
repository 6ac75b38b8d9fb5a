/*
 * Stores flight settings in a UObjBase subclass tagged with the flight-setting type id, with the
 * values kept in the packed Member struct. Get and set requests all go straight to the base
 * implementation. These requests can come by member id with a byte buffer and start index, by
 * member id with an object, or from another UObjBase.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;

namespace Component.UObj.COPTER
{
    public class UObjFlightSetting : UObjBase
    {
        /// <summary>
        /// Packed with no padding: four single bytes at offsets 0 to 3, then TkfVelZMax at 4 and
        /// TkfAccZMax at 6, for 8 bytes in all.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack =1)]
        public struct MemberVar
        {
            public byte SimpleMode;
            public byte DisarmOnland;
            public byte TkfStartDly;
            public byte TkfCpltAlt;
            public ushort TkfVelZMax;
            public ushort TkfAccZMax;
        } // MemberVar

        public MemberVar Member;

        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitMetaData()
        {
        } // InitMetadata

        /// <summary>
        /// A new instance starts with every Member field at zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UObjFlightSetting() : base(UObjType.UOBJ_COPTER_FLIGHTSETTING_ID)
        {
        } // UObjFlightSetting constructor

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
