/*
 * Holds 18 packed VTOL parameters of several numeric types, including two floats, and gives
 * id-based access to them through UObjBase overrides. The constructor passes the VTOL setting id
 * type to the base, calls Init with the count 19 and the marshalled struct size, and then
 * registers offsets for ids 0 to 2. The byte-array accessors copy 1, 2 or 4 bytes per field. The
 * object accessors use a Byte, SByte, Int16, UInt16 or Single helper chosen by field type. The
 * whole-object overload copies each field from another UObjVTOLSetting.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Component.Share;

namespace Component.UObj.VTOL
{
    public class UObjVTOLSetting : UObjBase
    {
        /// <summary>
        /// With Pack = 1 the offsets are Timeout 0, FT_Dur 2, FT_Dur2 4 and BT_Dur 6. The seven
        /// byte fields follow at 8 to 14, then WVaneMinR 15, WVaneGain 16, VFwdGain 20, VFwdAlt 24,
        /// PusherRamp 26, McThrDecayDur 28 and FwAttCtrlDur 30, for 32 bytes in all.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public ushort Timeout;
            public ushort FT_Dur;
            public ushort FT_Dur2;
            public ushort BT_Dur;
            public byte TransSpd;
            public byte BlendSpd;
            public byte NoYawSpd;
            public byte AssistSpd;
            public byte TransThr;
            public byte TransOnGnd;
            public byte MaxMCSpd;
            /// <summary>
            /// This is a signed byte, handled by the SByte helpers at id 11 and by width 1 in the
            /// byte-array path.
            /// </summary>
            public sbyte WVaneMinR;
            /// <summary>
            /// WVaneGain and VFwdGain are four-byte floats at offsets 16 and 20. Ids 12 and 13 pass
            /// width 4 in the byte-array path and use the Single helpers in the object path.
            /// </summary>
            public float WVaneGain;
            public float VFwdGain;
            /// <summary>
            /// This is signed 16-bit, id 14, and is handled by the Int16 helpers. The three fields
            /// after it are unsigned 16-bit.
            /// </summary>
            public short VFwdAlt;
            public ushort PusherRamp;
            public ushort McThrDecayDur;
            public ushort FwAttCtrlDur;
        }

        public MemberVar Member;


        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitMetaData()
        {
            uint offset0, offset1, offset2;

            unsafe
            {
                // fixed pins Member so that the differences between the field addresses and the
                // struct start are byte offsets: 0, 2 and 4 for the first three ushorts.
                fixed (MemberVar* p = &Member)
                {
                    offset0 = (uint)((byte*)&(p->Timeout) - (byte*)p);
                    offset1 = (uint)((byte*)&(p->FT_Dur) - (byte*)p);
                    offset2 = (uint)((byte*)&(p->FT_Dur2) - (byte*)p);
                }
            }
            // Width 2 matches the ushort size of Timeout, FT_Dur and FT_Dur2.
            InitMetaMember(0, offset0, 2);/*MemberVar.Timeout*/
            InitMetaMember(1, offset1, 2);/*MemberVar.FT_Dur*/
            InitMetaMember(2, offset2, 2);/*MemberVar.FT_Dur2*/
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UObjVTOLSetting() : base(UObjType.UOBJ_VTOL_VTOLSETTING_ID)
        {
            // Init gets the count 19 and the 32 bytes from Marshal.SizeOf before any metadata is
            // registered.
            Init(19, (uint)Marshal.SizeOf(Member));
            InitMetaData();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(byte memId, Byte[] newVal, Int32 startIndex)
        {
            // The width for each id is 2 for ids 0 to 3 and 14 to 17, 1 for ids 4 to 11, and 4 for
            // ids 12 and 13. For example, id 12 asks for 4 bytes of newVal at startIndex to go
            // into WVaneGain. Ids above 17 return false.
            switch (memId)
            {
                case 0: return SetByteArray(ref Member.Timeout, ref newVal, startIndex, 2);
                case 1: return SetByteArray(ref Member.FT_Dur, ref newVal, startIndex, 2);
                case 2: return SetByteArray(ref Member.FT_Dur2, ref newVal, startIndex, 2);
                case 3: return SetByteArray(ref Member.BT_Dur, ref newVal, startIndex, 2);
                case 4: return SetByteArray(ref Member.TransSpd, ref newVal, startIndex, 1);
                case 5: return SetByteArray(ref Member.BlendSpd, ref newVal, startIndex, 1);
                case 6: return SetByteArray(ref Member.NoYawSpd, ref newVal, startIndex, 1);
                case 7: return SetByteArray(ref Member.AssistSpd, ref newVal, startIndex, 1);
                case 8: return SetByteArray(ref Member.TransThr, ref newVal, startIndex, 1);
                case 9: return SetByteArray(ref Member.TransOnGnd, ref newVal, startIndex, 1);
                case 10: return SetByteArray(ref Member.MaxMCSpd, ref newVal, startIndex, 1);
                case 11: return SetByteArray(ref Member.WVaneMinR, ref newVal, startIndex, 1);
                case 12: return SetByteArray(ref Member.WVaneGain, ref newVal, startIndex, 4);
                case 13: return SetByteArray(ref Member.VFwdGain, ref newVal, startIndex, 4);
                case 14: return SetByteArray(ref Member.VFwdAlt, ref newVal, startIndex, 2);
                case 15: return SetByteArray(ref Member.PusherRamp, ref newVal, startIndex, 2);
                case 16: return SetByteArray(ref Member.McThrDecayDur, ref newVal, startIndex, 2);
                case 17: return SetByteArray(ref Member.FwAttCtrlDur, ref newVal, startIndex, 2);
                default:
                    return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Int32 GetValue(byte memId, Byte[] valBuf, Int32 startIndex)
        {
            // Any id above 17 skips the switch and returns 0, which a caller cannot tell apart
            // from a read that returned 0.
            Int32 dataSz = 0;
            switch (memId)
            {
                case 0: return GetByteArray(ref Member.Timeout, valBuf, startIndex, 2);
                case 1: return GetByteArray(ref Member.FT_Dur, valBuf, startIndex, 2);
                case 2: return GetByteArray(ref Member.FT_Dur2, valBuf, startIndex, 2);
                case 3: return GetByteArray(ref Member.BT_Dur, valBuf, startIndex, 2);
                case 4: return GetByteArray(ref Member.TransSpd, valBuf, startIndex, 1);
                case 5: return GetByteArray(ref Member.BlendSpd, valBuf, startIndex, 1);
                case 6: return GetByteArray(ref Member.NoYawSpd, valBuf, startIndex, 1);
                case 7: return GetByteArray(ref Member.AssistSpd, valBuf, startIndex, 1);
                case 8: return GetByteArray(ref Member.TransThr, valBuf, startIndex, 1);
                case 9: return GetByteArray(ref Member.TransOnGnd, valBuf, startIndex, 1);
                case 10: return GetByteArray(ref Member.MaxMCSpd, valBuf, startIndex, 1);
                case 11: return GetByteArray(ref Member.WVaneMinR, valBuf, startIndex, 1);
                case 12: return GetByteArray(ref Member.WVaneGain, valBuf, startIndex, 4);
                case 13: return GetByteArray(ref Member.VFwdGain, valBuf, startIndex, 4);
                case 14: return GetByteArray(ref Member.VFwdAlt, valBuf, startIndex, 2);
                case 15: return GetByteArray(ref Member.PusherRamp, valBuf, startIndex, 2);
                case 16: return GetByteArray(ref Member.McThrDecayDur, valBuf, startIndex, 2);
                case 17: return GetByteArray(ref Member.FwAttCtrlDur, valBuf, startIndex, 2);
                default:
                    break;
            }

            return dataSz;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(byte memId, object newVal)
        {
            // The helper follows the declared type: UInt16 for ids 0 to 3 and 15 to 17, Byte for
            // ids 4 to 10, SByte for id 11, Single for ids 12 and 13, and Int16 for id 14.
            // GetValue below must keep the same pairing.
            switch (memId)
            {
                case 0: return SetUInt16Value(ref Member.Timeout, newVal);
                case 1: return SetUInt16Value(ref Member.FT_Dur, newVal);
                case 2: return SetUInt16Value(ref Member.FT_Dur2, newVal);
                case 3: return SetUInt16Value(ref Member.BT_Dur, newVal);
                case 4: return SetByteValue(ref Member.TransSpd, newVal);
                case 5: return SetByteValue(ref Member.BlendSpd, newVal);
                case 6: return SetByteValue(ref Member.NoYawSpd, newVal);
                case 7: return SetByteValue(ref Member.AssistSpd, newVal);
                case 8: return SetByteValue(ref Member.TransThr, newVal);
                case 9: return SetByteValue(ref Member.TransOnGnd, newVal);
                case 10: return SetByteValue(ref Member.MaxMCSpd, newVal);
                case 11: return SetSByteValue(ref Member.WVaneMinR, newVal);
                case 12: return SetSingleValue(ref Member.WVaneGain, newVal);
                case 13: return SetSingleValue(ref Member.VFwdGain, newVal);
                case 14: return SetInt16Value(ref Member.VFwdAlt, newVal);
                case 15: return SetUInt16Value(ref Member.PusherRamp, newVal);
                case 16: return SetUInt16Value(ref Member.McThrDecayDur, newVal);
                case 17: return SetUInt16Value(ref Member.FwAttCtrlDur, newVal);
                default:
                    return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Int32 GetValue(byte memId, ref object valBuf)
        {
            // This uses the same id-to-helper mapping as the setter, and unknown ids return the
            // initial 0.
            Int32 dataSz = 0;
            switch (memId)
            {
                case 0: return GetUInt16Value(ref Member.Timeout, ref valBuf);
                case 1: return GetUInt16Value(ref Member.FT_Dur, ref valBuf);
                case 2: return GetUInt16Value(ref Member.FT_Dur2, ref valBuf);
                case 3: return GetUInt16Value(ref Member.BT_Dur, ref valBuf);
                case 4: return GetByteValue(ref Member.TransSpd, ref valBuf);
                case 5: return GetByteValue(ref Member.BlendSpd, ref valBuf);
                case 6: return GetByteValue(ref Member.NoYawSpd, ref valBuf);
                case 7: return GetByteValue(ref Member.AssistSpd, ref valBuf);
                case 8: return GetByteValue(ref Member.TransThr, ref valBuf);
                case 9: return GetByteValue(ref Member.TransOnGnd, ref valBuf);
                case 10: return GetByteValue(ref Member.MaxMCSpd, ref valBuf);
                case 11: return GetSByteValue(ref Member.WVaneMinR, ref valBuf);
                case 12: return GetSingleValue(ref Member.WVaneGain, ref valBuf);
                case 13: return GetSingleValue(ref Member.VFwdGain, ref valBuf);
                case 14: return GetInt16Value(ref Member.VFwdAlt, ref valBuf);
                case 15: return GetUInt16Value(ref Member.PusherRamp, ref valBuf);
                case 16: return GetUInt16Value(ref Member.McThrDecayDur, ref valBuf);
                case 17: return GetUInt16Value(ref Member.FwAttCtrlDur, ref valBuf);
                default:
                    break;
            }

            return dataSz;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(UObjBase uobj)
        {
            // The cast throws InvalidCastException for another subtype. Otherwise the method
            // copies all 18 fields one by one and returns true.
            UObjVTOLSetting obj = (UObjVTOLSetting)uobj;
            Member.Timeout = obj.Member.Timeout;
            Member.FT_Dur = obj.Member.FT_Dur;
            Member.FT_Dur2 = obj.Member.FT_Dur2;
            Member.BT_Dur = obj.Member.BT_Dur;
            Member.TransSpd = obj.Member.TransSpd;
            Member.BlendSpd = obj.Member.BlendSpd;
            Member.NoYawSpd = obj.Member.NoYawSpd;
            Member.AssistSpd = obj.Member.AssistSpd;
            Member.TransThr = obj.Member.TransThr;
            Member.TransOnGnd = obj.Member.TransOnGnd;
            Member.MaxMCSpd = obj.Member.MaxMCSpd;
            Member.WVaneMinR = obj.Member.WVaneMinR;
            Member.WVaneGain = obj.Member.WVaneGain;
            Member.VFwdGain = obj.Member.VFwdGain;
            Member.VFwdAlt = obj.Member.VFwdAlt;
            Member.PusherRamp = obj.Member.PusherRamp;
            Member.McThrDecayDur = obj.Member.McThrDecayDur;
            Member.FwAttCtrlDur = obj.Member.FwAttCtrlDur;

            return true;
        }
    }
}
