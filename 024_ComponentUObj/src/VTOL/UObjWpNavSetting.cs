/*
 * Keeps eight packed waypoint navigation values, six unsigned 16-bit and two single bytes, and
 * exposes each by member id 0 to 7 through the UObjBase accessor overrides. The constructor passes
 * the waypoint navigation id type to the base, calls Init with 8 and the marshalled size, and
 * registers an offset and width for every field. Values move as raw bytes at a caller-given index,
 * as boxed objects through typed helpers, or all at once from another UObjWpNavSetting.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Component.Share;

namespace Component.UObj.VTOL
{
    public class UObjWpNavSetting : UObjBase
    {
        /// <summary>
        /// Pack = 1 yields a 14-byte block with no padding. Default layout would give the same
        /// offsets here, since every ushort already starts on an even byte.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public ushort Radius;
            public ushort Speed;
            public ushort SpdUp;
            public ushort SpdDw;
            public ushort AccXY;
            public ushort AccZ;
            /// <summary>
            /// NavAltMin and YawMode, ids 6 and 7, are the only 1-byte fields and the last two in
            /// the layout.
            /// </summary>
            public byte NavAltMin;
            public byte YawMode;
        }

        public MemberVar Member;


        /// <summary>
        /// Offsets come out as 0, 2, 4, 6, 8, 10, 12 and 13. The six ushorts are registered with
        /// size 2 and NavAltMin and YawMode with size 1. Member must be pinned by fixed to take its
        /// address.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitMetaData()
        {
            // There is one offset variable per field, so all eight ids receive metadata.
            uint offset0, offset1, offset2, offset3, offset4, offset5, offset6, offset7;

            unsafe
            {
                fixed (MemberVar* p = &Member)
                {
                    offset0 = (uint)((byte*)&(p->Radius) - (byte*)p);
                    offset1 = (uint)((byte*)&(p->Speed) - (byte*)p);
                    offset2 = (uint)((byte*)&(p->SpdUp) - (byte*)p);
                    offset3 = (uint)((byte*)&(p->SpdDw) - (byte*)p);
                    offset4 = (uint)((byte*)&(p->AccXY) - (byte*)p);
                    offset5 = (uint)((byte*)&(p->AccZ) - (byte*)p);
                    offset6 = (uint)((byte*)&(p->NavAltMin) - (byte*)p);
                    offset7 = (uint)((byte*)&(p->YawMode) - (byte*)p);
                }
            }
            // The ids must follow declaration order, because the switches below use the same
            // numbering.
            InitMetaMember(0, offset0, 2);/*MemberVar.Radius*/
            InitMetaMember(1, offset1, 2);/*MemberVar.Speed*/
            InitMetaMember(2, offset2, 2);/*MemberVar.SpdUp*/
            InitMetaMember(3, offset3, 2);/*MemberVar.SpdDw*/
            InitMetaMember(4, offset4, 2);/*MemberVar.AccXY*/
            InitMetaMember(5, offset5, 2);/*MemberVar.AccZ*/
            InitMetaMember(6, offset6, 1);/*MemberVar.NavAltMin*/
            InitMetaMember(7, offset7, 1);/*MemberVar.YawMode*/
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UObjWpNavSetting() : base(UObjType.UOBJ_VTOL_WPNAVSETTING_ID)
        {
            // 8 equals the field count and the case count in each switch, and SizeOf reports 14.
            Init(8, (uint)Marshal.SizeOf(Member));
            InitMetaData();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(byte memId, Byte[] newVal, Int32 startIndex)
        {
            // Ids 0 to 5 copy 2 bytes and ids 6 and 7 copy 1. For example, id 1 with startIndex 4
            // asks for 2 bytes of newVal at index 4 to go into Speed. Ids above 7 return false.
            switch (memId)
            {
                case 0: return SetByteArray(ref Member.Radius, ref newVal, startIndex, 2);
                case 1: return SetByteArray(ref Member.Speed, ref newVal, startIndex, 2);
                case 2: return SetByteArray(ref Member.SpdUp, ref newVal, startIndex, 2);
                case 3: return SetByteArray(ref Member.SpdDw, ref newVal, startIndex, 2);
                case 4: return SetByteArray(ref Member.AccXY, ref newVal, startIndex, 2);
                case 5: return SetByteArray(ref Member.AccZ, ref newVal, startIndex, 2);
                case 6: return SetByteArray(ref Member.NavAltMin, ref newVal, startIndex, 1);
                case 7: return SetByteArray(ref Member.YawMode, ref newVal, startIndex, 1);
                default:
                    return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Int32 GetValue(byte memId, Byte[] valBuf, Int32 startIndex)
        {
            // Zero is returned for any id above 7.
            Int32 dataSz = 0;
            switch (memId)
            {
                case 0: return GetByteArray(ref Member.Radius, valBuf, startIndex, 2);
                case 1: return GetByteArray(ref Member.Speed, valBuf, startIndex, 2);
                case 2: return GetByteArray(ref Member.SpdUp, valBuf, startIndex, 2);
                case 3: return GetByteArray(ref Member.SpdDw, valBuf, startIndex, 2);
                case 4: return GetByteArray(ref Member.AccXY, valBuf, startIndex, 2);
                case 5: return GetByteArray(ref Member.AccZ, valBuf, startIndex, 2);
                case 6: return GetByteArray(ref Member.NavAltMin, valBuf, startIndex, 1);
                case 7: return GetByteArray(ref Member.YawMode, valBuf, startIndex, 1);
                default:
                    break;
            }

            return dataSz;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(byte memId, object newVal)
        {
            // The UInt16 helpers handle the six ushort fields, and the Byte helpers handle
            // NavAltMin and YawMode.
            switch (memId)
            {
                case 0: return SetUInt16Value(ref Member.Radius, newVal);
                case 1: return SetUInt16Value(ref Member.Speed, newVal);
                case 2: return SetUInt16Value(ref Member.SpdUp, newVal);
                case 3: return SetUInt16Value(ref Member.SpdDw, newVal);
                case 4: return SetUInt16Value(ref Member.AccXY, newVal);
                case 5: return SetUInt16Value(ref Member.AccZ, newVal);
                case 6: return SetByteValue(ref Member.NavAltMin, newVal);
                case 7: return SetByteValue(ref Member.YawMode, newVal);
                default:
                    return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Int32 GetValue(byte memId, ref object valBuf)
        {
            // As in the byte-array getter, an id without a case returns the initial 0.
            Int32 dataSz = 0;
            switch (memId)
            {
                case 0: return GetUInt16Value(ref Member.Radius, ref valBuf);
                case 1: return GetUInt16Value(ref Member.Speed, ref valBuf);
                case 2: return GetUInt16Value(ref Member.SpdUp, ref valBuf);
                case 3: return GetUInt16Value(ref Member.SpdDw, ref valBuf);
                case 4: return GetUInt16Value(ref Member.AccXY, ref valBuf);
                case 5: return GetUInt16Value(ref Member.AccZ, ref valBuf);
                case 6: return GetByteValue(ref Member.NavAltMin, ref valBuf);
                case 7: return GetByteValue(ref Member.YawMode, ref valBuf);
                default:
                    break;
            }

            return dataSz;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(UObjBase uobj)
        {
            // A non-matching subtype throws at the cast. A match overwrites all eight fields, and
            // the method returns true.
            UObjWpNavSetting obj = (UObjWpNavSetting)uobj;
            Member.Radius = obj.Member.Radius;
            Member.Speed = obj.Member.Speed;
            Member.SpdUp = obj.Member.SpdUp;
            Member.SpdDw = obj.Member.SpdDw;
            Member.AccXY = obj.Member.AccXY;
            Member.AccZ = obj.Member.AccZ;
            Member.NavAltMin = obj.Member.NavAltMin;
            Member.YawMode = obj.Member.YawMode;

            return true;
        }
    }
}
