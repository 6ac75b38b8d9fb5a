/*
 * Holds a packed block of flight speed, radius, altitude and takeoff values and exposes its fields
 * by numeric member id through UObjBase overrides. The constructor passes the flight setting id
 * type to the base, calls Init with the value 10 and the marshalled struct size, and then records
 * byte offsets for ids 0 to 2. Callers read or write one field at a time, either as raw bytes at
 * an index in a caller array or as a boxed object through typed helpers. Both kinds of switch map
 * the same ids to the same fields. SetValue(UObjBase) copies every field, including TkfCpltAlt,
 * TkfVelZMax and TkfAccZMax, which have no id case.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Component.Share;

namespace Component.UObj.VTOL
{
    public class UObjFlightSetting : UObjBase
    {
        /// <summary>
        /// Pack = 1 removes padding, so each field sits right after the previous one: ScalingSpd
        /// through WpRadius at 0 to 7, RtlAlt at 8, DisarmOnland at 10, TkfCpltAlt at 11,
        /// TkfVelZMax at 12 and TkfAccZMax at 14, for 16 bytes in all. Changing a field's type or
        /// order shifts every later offset and the size passed to Init.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public byte ScalingSpd;
            public byte ApproachSpd;
            public byte CruiseSpd;
            public byte DescentSpd;
            public byte ClimbSpd;
            public byte MaxSpd;
            public byte MinSpd;
            public byte WpRadius;
            /// <summary>
            /// This is the only two-byte field among ids 0 to 9, so it uses width 2 in the
            /// byte-array path and the UInt16 helpers in the object path.
            /// </summary>
            public ushort RtlAlt;
            public byte DisarmOnland;
            public byte TkfCpltAlt;
            public ushort TkfVelZMax;
            public ushort TkfAccZMax;
        }

        /// <summary>
        /// This is a field rather than a property because the switches pass its members by ref,
        /// which C# does not allow through a property.
        /// </summary>
        public MemberVar Member;


        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitMetaData()
        {
            uint offset0, offset1, offset2;

            unsafe
            {
                // Member lives inside a heap object, so fixed pins it for the pointer arithmetic.
                // Subtracting the struct start from a field address gives that field's byte
                // offset, which here is 0, 1 and 2.
                fixed (MemberVar* p = &Member)
                {
                    offset0 = (uint)((byte*)&(p->ScalingSpd) - (byte*)p);
                    offset1 = (uint)((byte*)&(p->ApproachSpd) - (byte*)p);
                    offset2 = (uint)((byte*)&(p->CruiseSpd) - (byte*)p);
                }
            }
            // Each call pairs an id with its offset and a width of 1, matching the byte size of
            // ScalingSpd, ApproachSpd and CruiseSpd.
            InitMetaMember(0, offset0, 1);/*MemberVar.ScalingSpd*/
            InitMetaMember(1, offset1, 1);/*MemberVar.ApproachSpd*/
            InitMetaMember(2, offset2, 1);/*MemberVar.CruiseSpd*/
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UObjFlightSetting() : base(UObjType.UOBJ_VTOL_FLIGHTSETTING_ID)
        {
            // Init is called first with the count 10 and the 16 bytes that Marshal.SizeOf reports,
            // and InitMetaData registers offsets only after it.
            Init(10, (uint)Marshal.SizeOf(Member));
            InitMetaData();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(byte memId, Byte[] newVal, Int32 startIndex)
        {
            // An unknown id returns false without touching Member. The width argument must equal
            // the field size: 2 for RtlAlt and 1 for every other case.
            switch (memId)
            {
                case 0: return SetByteArray(ref Member.ScalingSpd, ref newVal, startIndex, 1);
                case 1: return SetByteArray(ref Member.ApproachSpd, ref newVal, startIndex, 1);
                case 2: return SetByteArray(ref Member.CruiseSpd, ref newVal, startIndex, 1);
                case 3: return SetByteArray(ref Member.DescentSpd, ref newVal, startIndex, 1);
                case 4: return SetByteArray(ref Member.ClimbSpd, ref newVal, startIndex, 1);
                case 5: return SetByteArray(ref Member.MaxSpd, ref newVal, startIndex, 1);
                case 6: return SetByteArray(ref Member.MinSpd, ref newVal, startIndex, 1);
                case 7: return SetByteArray(ref Member.WpRadius, ref newVal, startIndex, 1);
                case 8: return SetByteArray(ref Member.RtlAlt, ref newVal, startIndex, 2);
                case 9: return SetByteArray(ref Member.DisarmOnland, ref newVal, startIndex, 1);
                default:
                    return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Int32 GetValue(byte memId, Byte[] valBuf, Int32 startIndex)
        {
            // dataSz stays 0 and is returned for any id without a case. Known ids return whatever
            // GetByteArray reports.
            Int32 dataSz = 0;
            switch (memId)
            {
                case 0: return GetByteArray(ref Member.ScalingSpd, valBuf, startIndex, 1);
                case 1: return GetByteArray(ref Member.ApproachSpd, valBuf, startIndex, 1);
                case 2: return GetByteArray(ref Member.CruiseSpd, valBuf, startIndex, 1);
                case 3: return GetByteArray(ref Member.DescentSpd, valBuf, startIndex, 1);
                case 4: return GetByteArray(ref Member.ClimbSpd, valBuf, startIndex, 1);
                case 5: return GetByteArray(ref Member.MaxSpd, valBuf, startIndex, 1);
                case 6: return GetByteArray(ref Member.MinSpd, valBuf, startIndex, 1);
                case 7: return GetByteArray(ref Member.WpRadius, valBuf, startIndex, 1);
                case 8: return GetByteArray(ref Member.RtlAlt, valBuf, startIndex, 2);
                case 9: return GetByteArray(ref Member.DisarmOnland, valBuf, startIndex, 1);
                default:
                    break;
            }

            return dataSz;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(byte memId, object newVal)
        {
            // The helper is picked by field type: SetByteValue for the byte fields and
            // SetUInt16Value for RtlAlt. Changing a field's type means changing its helper here
            // and in the matching GetValue.
            switch (memId)
            {
                case 0: return SetByteValue(ref Member.ScalingSpd, newVal);
                case 1: return SetByteValue(ref Member.ApproachSpd, newVal);
                case 2: return SetByteValue(ref Member.CruiseSpd, newVal);
                case 3: return SetByteValue(ref Member.DescentSpd, newVal);
                case 4: return SetByteValue(ref Member.ClimbSpd, newVal);
                case 5: return SetByteValue(ref Member.MaxSpd, newVal);
                case 6: return SetByteValue(ref Member.MinSpd, newVal);
                case 7: return SetByteValue(ref Member.WpRadius, newVal);
                case 8: return SetUInt16Value(ref Member.RtlAlt, newVal);
                case 9: return SetByteValue(ref Member.DisarmOnland, newVal);
                default:
                    return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Int32 GetValue(byte memId, ref object valBuf)
        {
            Int32 dataSz = 0;
            switch (memId)
            {
                case 0: return GetByteValue(ref Member.ScalingSpd, ref valBuf);
                case 1: return GetByteValue(ref Member.ApproachSpd, ref valBuf);
                case 2: return GetByteValue(ref Member.CruiseSpd, ref valBuf);
                case 3: return GetByteValue(ref Member.DescentSpd, ref valBuf);
                case 4: return GetByteValue(ref Member.ClimbSpd, ref valBuf);
                case 5: return GetByteValue(ref Member.MaxSpd, ref valBuf);
                case 6: return GetByteValue(ref Member.MinSpd, ref valBuf);
                case 7: return GetByteValue(ref Member.WpRadius, ref valBuf);
                case 8: return GetUInt16Value(ref Member.RtlAlt, ref valBuf);
                case 9: return GetByteValue(ref Member.DisarmOnland, ref valBuf);
                default:
                    break;
            }

            return dataSz;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(UObjBase uobj)
        {
            // The cast throws InvalidCastException if uobj is another UObjBase type. A null uobj
            // passes the cast but throws NullReferenceException at obj.Member. Otherwise all 13
            // fields are copied and true is returned.
            UObjFlightSetting obj = (UObjFlightSetting)uobj;
            Member.ScalingSpd = obj.Member.ScalingSpd;
            Member.ApproachSpd = obj.Member.ApproachSpd;
            Member.CruiseSpd = obj.Member.CruiseSpd;
            Member.DescentSpd = obj.Member.DescentSpd;
            Member.ClimbSpd = obj.Member.ClimbSpd;
            Member.MaxSpd = obj.Member.MaxSpd;
            Member.MinSpd = obj.Member.MinSpd;
            Member.WpRadius = obj.Member.WpRadius;
            Member.RtlAlt = obj.Member.RtlAlt;
            Member.DisarmOnland = obj.Member.DisarmOnland;
            Member.TkfCpltAlt = obj.Member.TkfCpltAlt;
            Member.TkfVelZMax = obj.Member.TkfVelZMax;
            Member.TkfAccZMax = obj.Member.TkfAccZMax;

            return true;
        }
    }
}
