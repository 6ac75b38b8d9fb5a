/*
 * Stores a packed set of landing parameters that mixes signed and unsigned fields, and lets
 * callers read and write them by member id 0 to 12. Construction passes the landing setting id
 * type to the base, then passes the count 13 and the marshalled struct size to Init, and then
 * registers byte offsets for ids 0 to 2. Byte-array access copies a fixed width per field. Object
 * access goes through a helper chosen by each field's signedness and size. The whole-object
 * SetValue overwrites every field from another instance of the same class.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Component.Share;

namespace Component.UObj.VTOL
{
    public class UObjLandSetting : UObjBase
    {
        /// <summary>
        /// With Pack = 1 the layout is PitchMax 0, Pitch 1, FlareAlt 2, FlareSec 3, SinkRate 4,
        /// MaxSinkRate 6, Repos 8, AbortThr 9, StartAlt 10, Speed 12, AccXY 14, AccZ 16 and
        /// BrakeAcc 18, for 20 bytes in all.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            /// <summary>
            /// This is a signed byte, so the object path uses the SByte helpers for it and for
            /// Pitch, unlike the unsigned byte fields that follow.
            /// </summary>
            public sbyte PitchMax;
            public sbyte Pitch;
            public byte FlareAlt;
            public byte FlareSec;
            /// <summary>
            /// SinkRate and MaxSinkRate are signed 16-bit values, so a value such as -150 fits.
            /// Both move as 2 bytes in the byte-array path and through the Int16 helpers in the
            /// object path.
            /// </summary>
            public short SinkRate;
            public short MaxSinkRate;
            public byte Repos;
            public byte AbortThr;
            /// <summary>
            /// StartAlt through BrakeAcc are unsigned 16-bit and form ids 8 to 12 in that order.
            /// </summary>
            public ushort StartAlt;
            public ushort Speed;
            public ushort AccXY;
            public ushort AccZ;
            public ushort BrakeAcc;
        }

        public MemberVar Member;


        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitMetaData()
        {
            uint offset0, offset1, offset2;

            unsafe
            {
                // fixed pins Member inside this object so that its field addresses can be
                // subtracted from the struct start. With Pack = 1 the three results are 0, 1 and
                // 2.
                fixed (MemberVar* p = &Member)
                {
                    offset0 = (uint)((byte*)&(p->PitchMax) - (byte*)p);
                    offset1 = (uint)((byte*)&(p->Pitch) - (byte*)p);
                    offset2 = (uint)((byte*)&(p->FlareAlt) - (byte*)p);
                }
            }
            // Ids 0 to 2 are registered with width 1, matching the two sbyte fields and the byte
            // FlareAlt.
            InitMetaMember(0, offset0, 1);/*MemberVar.PitchMax*/
            InitMetaMember(1, offset1, 1);/*MemberVar.Pitch*/
            InitMetaMember(2, offset2, 1);/*MemberVar.FlareAlt*/
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UObjLandSetting() : base(UObjType.UOBJ_VTOL_LANDSETTING_ID)
        {
            // 13 matches the number of fields and the cases 0 to 12 in each switch. Marshal.SizeOf
            // returns the packed 20 bytes.
            Init(13, (uint)Marshal.SizeOf(Member));
            InitMetaData();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(byte memId, Byte[] newVal, Int32 startIndex)
        {
            // Ids map to fields in declaration order, and an id above 12 returns false with Member
            // unchanged. The width follows the field size, so ids 4, 5 and 8 to 12 pass 2.
            switch (memId)
            {
                case 0: return SetByteArray(ref Member.PitchMax, ref newVal, startIndex, 1);
                case 1: return SetByteArray(ref Member.Pitch, ref newVal, startIndex, 1);
                case 2: return SetByteArray(ref Member.FlareAlt, ref newVal, startIndex, 1);
                case 3: return SetByteArray(ref Member.FlareSec, ref newVal, startIndex, 1);
                case 4: return SetByteArray(ref Member.SinkRate, ref newVal, startIndex, 2);
                case 5: return SetByteArray(ref Member.MaxSinkRate, ref newVal, startIndex, 2);
                case 6: return SetByteArray(ref Member.Repos, ref newVal, startIndex, 1);
                case 7: return SetByteArray(ref Member.AbortThr, ref newVal, startIndex, 1);
                case 8: return SetByteArray(ref Member.StartAlt, ref newVal, startIndex, 2);
                case 9: return SetByteArray(ref Member.Speed, ref newVal, startIndex, 2);
                case 10: return SetByteArray(ref Member.AccXY, ref newVal, startIndex, 2);
                case 11: return SetByteArray(ref Member.AccZ, ref newVal, startIndex, 2);
                case 12: return SetByteArray(ref Member.BrakeAcc, ref newVal, startIndex, 2);
                default:
                    return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Int32 GetValue(byte memId, Byte[] valBuf, Int32 startIndex)
        {
            // An unlisted id breaks out of the switch and returns the initial 0 instead of a size.
            Int32 dataSz = 0;
            switch (memId)
            {
                case 0: return GetByteArray(ref Member.PitchMax, valBuf, startIndex, 1);
                case 1: return GetByteArray(ref Member.Pitch, valBuf, startIndex, 1);
                case 2: return GetByteArray(ref Member.FlareAlt, valBuf, startIndex, 1);
                case 3: return GetByteArray(ref Member.FlareSec, valBuf, startIndex, 1);
                case 4: return GetByteArray(ref Member.SinkRate, valBuf, startIndex, 2);
                case 5: return GetByteArray(ref Member.MaxSinkRate, valBuf, startIndex, 2);
                case 6: return GetByteArray(ref Member.Repos, valBuf, startIndex, 1);
                case 7: return GetByteArray(ref Member.AbortThr, valBuf, startIndex, 1);
                case 8: return GetByteArray(ref Member.StartAlt, valBuf, startIndex, 2);
                case 9: return GetByteArray(ref Member.Speed, valBuf, startIndex, 2);
                case 10: return GetByteArray(ref Member.AccXY, valBuf, startIndex, 2);
                case 11: return GetByteArray(ref Member.AccZ, valBuf, startIndex, 2);
                case 12: return GetByteArray(ref Member.BrakeAcc, valBuf, startIndex, 2);
                default:
                    break;
            }

            return dataSz;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(byte memId, object newVal)
        {
            // The helper for each id is picked by field type: SByte for ids 0 and 1, Byte for ids
            // 2, 3, 6 and 7, Int16 for ids 4 and 5, and UInt16 for ids 8 to 12. GetValue below
            // uses the same mapping.
            switch (memId)
            {
                case 0: return SetSByteValue(ref Member.PitchMax, newVal);
                case 1: return SetSByteValue(ref Member.Pitch, newVal);
                case 2: return SetByteValue(ref Member.FlareAlt, newVal);
                case 3: return SetByteValue(ref Member.FlareSec, newVal);
                case 4: return SetInt16Value(ref Member.SinkRate, newVal);
                case 5: return SetInt16Value(ref Member.MaxSinkRate, newVal);
                case 6: return SetByteValue(ref Member.Repos, newVal);
                case 7: return SetByteValue(ref Member.AbortThr, newVal);
                case 8: return SetUInt16Value(ref Member.StartAlt, newVal);
                case 9: return SetUInt16Value(ref Member.Speed, newVal);
                case 10: return SetUInt16Value(ref Member.AccXY, newVal);
                case 11: return SetUInt16Value(ref Member.AccZ, newVal);
                case 12: return SetUInt16Value(ref Member.BrakeAcc, newVal);
                default:
                    return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Int32 GetValue(byte memId, ref object valBuf)
        {
            // An id above 12 falls through and returns 0. Every known id returns the result of its
            // typed getter.
            Int32 dataSz = 0;
            switch (memId)
            {
                case 0: return GetSByteValue(ref Member.PitchMax, ref valBuf);
                case 1: return GetSByteValue(ref Member.Pitch, ref valBuf);
                case 2: return GetByteValue(ref Member.FlareAlt, ref valBuf);
                case 3: return GetByteValue(ref Member.FlareSec, ref valBuf);
                case 4: return GetInt16Value(ref Member.SinkRate, ref valBuf);
                case 5: return GetInt16Value(ref Member.MaxSinkRate, ref valBuf);
                case 6: return GetByteValue(ref Member.Repos, ref valBuf);
                case 7: return GetByteValue(ref Member.AbortThr, ref valBuf);
                case 8: return GetUInt16Value(ref Member.StartAlt, ref valBuf);
                case 9: return GetUInt16Value(ref Member.Speed, ref valBuf);
                case 10: return GetUInt16Value(ref Member.AccXY, ref valBuf);
                case 11: return GetUInt16Value(ref Member.AccZ, ref valBuf);
                case 12: return GetUInt16Value(ref Member.BrakeAcc, ref valBuf);
                default:
                    break;
            }

            return dataSz;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(UObjBase uobj)
        {
            // The cast throws InvalidCastException for any other UObjBase subtype. After it, each
            // of the 13 fields is assigned individually and the method returns true.
            UObjLandSetting obj = (UObjLandSetting)uobj;
            Member.PitchMax = obj.Member.PitchMax;
            Member.Pitch = obj.Member.Pitch;
            Member.FlareAlt = obj.Member.FlareAlt;
            Member.FlareSec = obj.Member.FlareSec;
            Member.SinkRate = obj.Member.SinkRate;
            Member.MaxSinkRate = obj.Member.MaxSinkRate;
            Member.Repos = obj.Member.Repos;
            Member.AbortThr = obj.Member.AbortThr;
            Member.StartAlt = obj.Member.StartAlt;
            Member.Speed = obj.Member.Speed;
            Member.AccXY = obj.Member.AccXY;
            Member.AccZ = obj.Member.AccZ;
            Member.BrakeAcc = obj.Member.BrakeAcc;

            return true;
        }
    }
}
