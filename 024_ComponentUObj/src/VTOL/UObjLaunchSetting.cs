/*
 * Keeps five launch parameters in a packed struct and exposes them by member id 0 to 4 through the
 * UObjBase accessors. The constructor passes the launch setting id type to the base, calls Init
 * with the count 5 and the marshalled size, and then registers the offset and width of every
 * field. Reads and writes go either through a caller byte array at a start index or through a
 * boxed object. The whole-object overload copies all five fields from another UObjLaunchSetting.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Component.Share;

namespace Component.UObj.VTOL
{
    public class UObjLaunchSetting : UObjBase
    {
        /// <summary>
        /// Pack = 1 puts TkfVelZMax at 2, TkfAccZMax at 4 and WVEn at 6, for 7 bytes. Default
        /// layout would pad the size to 8.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public byte Pitch;
            public byte TkfAlt;
            public ushort TkfVelZMax;
            public ushort TkfAccZMax;
            public byte WVEn;
        }

        public MemberVar Member;


        /// <summary>
        /// The pointer differences give 0, 1, 2, 4 and 6. Pitch, TkfAlt and WVEn are registered with
        /// size 1 and TkfVelZMax and TkfAccZMax with size 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitMetaData()
        {
            // There is one offset per field, so every id the switches accept also has metadata.
            uint offset0, offset1, offset2, offset3, offset4;

            unsafe
            {
                // Pinning keeps the struct from moving while the field addresses are subtracted
                // from its start.
                fixed (MemberVar* p = &Member)
                {
                    offset0 = (uint)((byte*)&(p->Pitch) - (byte*)p);
                    offset1 = (uint)((byte*)&(p->TkfAlt) - (byte*)p);
                    offset2 = (uint)((byte*)&(p->TkfVelZMax) - (byte*)p);
                    offset3 = (uint)((byte*)&(p->TkfAccZMax) - (byte*)p);
                    offset4 = (uint)((byte*)&(p->WVEn) - (byte*)p);
                }
            }
            InitMetaMember(0, offset0, 1);/*MemberVar.Pitch*/
            InitMetaMember(1, offset1, 1);/*MemberVar.TkfAlt*/
            InitMetaMember(2, offset2, 2);/*MemberVar.TkfVelZMax*/
            InitMetaMember(3, offset3, 2);/*MemberVar.TkfAccZMax*/
            InitMetaMember(4, offset4, 1);/*MemberVar.WVEn*/
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UObjLaunchSetting() : base(UObjType.UOBJ_VTOL_LAUNCHSETTING_ID)
        {
            // The count 5 equals the cases in each switch and the registrations in InitMetaData,
            // and SizeOf gives 7.
            Init(5, (uint)Marshal.SizeOf(Member));
            InitMetaData();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(byte memId, Byte[] newVal, Int32 startIndex)
        {
            // Ids 2 and 3 are the ushort fields and pass width 2. Any id above 4 returns false.
            switch (memId)
            {
                case 0: return SetByteArray(ref Member.Pitch, ref newVal, startIndex, 1);
                case 1: return SetByteArray(ref Member.TkfAlt, ref newVal, startIndex, 1);
                case 2: return SetByteArray(ref Member.TkfVelZMax, ref newVal, startIndex, 2);
                case 3: return SetByteArray(ref Member.TkfAccZMax, ref newVal, startIndex, 2);
                case 4: return SetByteArray(ref Member.WVEn, ref newVal, startIndex, 1);
                default:
                    return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Int32 GetValue(byte memId, Byte[] valBuf, Int32 startIndex)
        {
            // Returns 0 for an id outside 0 to 4, and otherwise the value GetByteArray gives for
            // that field.
            Int32 dataSz = 0;
            switch (memId)
            {
                case 0: return GetByteArray(ref Member.Pitch, valBuf, startIndex, 1);
                case 1: return GetByteArray(ref Member.TkfAlt, valBuf, startIndex, 1);
                case 2: return GetByteArray(ref Member.TkfVelZMax, valBuf, startIndex, 2);
                case 3: return GetByteArray(ref Member.TkfAccZMax, valBuf, startIndex, 2);
                case 4: return GetByteArray(ref Member.WVEn, valBuf, startIndex, 1);
                default:
                    break;
            }

            return dataSz;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(byte memId, object newVal)
        {
            // The UInt16 helpers serve ids 2 and 3 and the Byte helpers serve the rest, mirroring
            // the widths the array overloads use.
            switch (memId)
            {
                case 0: return SetByteValue(ref Member.Pitch, newVal);
                case 1: return SetByteValue(ref Member.TkfAlt, newVal);
                case 2: return SetUInt16Value(ref Member.TkfVelZMax, newVal);
                case 3: return SetUInt16Value(ref Member.TkfAccZMax, newVal);
                case 4: return SetByteValue(ref Member.WVEn, newVal);
                default:
                    return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Int32 GetValue(byte memId, ref object valBuf)
        {
            // Unknown ids keep dataSz at 0. GetValue with a byte array uses the same id mapping.
            Int32 dataSz = 0;
            switch (memId)
            {
                case 0: return GetByteValue(ref Member.Pitch, ref valBuf);
                case 1: return GetByteValue(ref Member.TkfAlt, ref valBuf);
                case 2: return GetUInt16Value(ref Member.TkfVelZMax, ref valBuf);
                case 3: return GetUInt16Value(ref Member.TkfAccZMax, ref valBuf);
                case 4: return GetByteValue(ref Member.WVEn, ref valBuf);
                default:
                    break;
            }

            return dataSz;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(UObjBase uobj)
        {
            // An argument of another type throws at the cast. A matching one has all five fields
            // overwritten, and the return is always true.
            UObjLaunchSetting obj = (UObjLaunchSetting)uobj;
            Member.Pitch = obj.Member.Pitch;
            Member.TkfAlt = obj.Member.TkfAlt;
            Member.TkfVelZMax = obj.Member.TkfVelZMax;
            Member.TkfAccZMax = obj.Member.TkfAccZMax;
            Member.WVEn = obj.Member.WVEn;

            return true;
        }
    }
}
