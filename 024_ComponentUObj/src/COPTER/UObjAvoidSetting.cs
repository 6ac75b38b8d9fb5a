/*
 * Holds a five-field settings record and exposes each field by a numeric member id, 0 to 4 in
 * declaration order, matching the names registered in the constructor. Callers read or write one
 * field at a time, either as raw bytes through IOSerializer or as a boxed value, or copy all
 * fields at once from another instance of the same class.
 */
using System;
using System.Runtime.InteropServices;
using MAVLink;

namespace Component.UObj.COPTER
{
    public class UObjAvoidSetting : UObjBase
    {
        /// <summary>
        /// Pack = 1 keeps the fields back to back with no padding, so the struct spans 1+1+2+2+2 =
        /// 8 bytes in the listed order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public byte Enabled; // = uint8_t,
            public byte Behave; // = uint8_t,
            public ushort DistMax; // = uint16_t,
            public short AngleMax; // = int16_t,
            public ushort Margin; // = uint16_t,
        }

        public MemberVar Member;
        #region Auto

        /// <summary>
        /// Each name maps to the id the switch statements below use, so a new field needs the same
        /// number here and in every switch.
        /// </summary>
        private void InitMetaData()
        {
			MemberDictionary.Add("Enabled", 0);
			MemberDictionary.Add("Behave", 1);
			MemberDictionary.Add("DistMax", 2);
			MemberDictionary.Add("AngleMax", 3);
			MemberDictionary.Add("Margin", 4);
		}

        public UObjAvoidSetting() : base(UObjType.UOBJ_COPTER_AVOIDSETTING_ID)
        {
            InitMetaData();
        }

        /// <summary>
        /// Decodes only the field chosen by memId from newVal at startIndex, passing that field's
        /// byte width; ids above 4 leave Member untouched and return false.
        /// </summary>
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
			switch (memId)
			{
                case 0: IOSerializer.Instance.BytesToStruct(newVal, startIndex, sizeof(byte), ref Member.Enabled); break;
                case 1: IOSerializer.Instance.BytesToStruct(newVal, startIndex, sizeof(byte), ref Member.Behave); break;
                case 2: IOSerializer.Instance.BytesToStruct(newVal, startIndex, sizeof(ushort), ref Member.DistMax); break;
                case 3: IOSerializer.Instance.BytesToStruct(newVal, startIndex, sizeof(short), ref Member.AngleMax); break;
                case 4: IOSerializer.Instance.BytesToStruct(newVal, startIndex, sizeof(ushort), ref Member.Margin); break;
                default: return false;
            }
            return true;
        }

        /// <summary>
        /// Returns what StructToBytes returns for the chosen field, or 0 for an unknown id.
        /// </summary>
        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
			switch (memId)
			{
                case 0: return IOSerializer.Instance.StructToBytes(Member.Enabled, valBuf, startIndex);
                case 1: return IOSerializer.Instance.StructToBytes(Member.Behave, valBuf, startIndex);
                case 2: return IOSerializer.Instance.StructToBytes(Member.DistMax, valBuf, startIndex);
                case 3: return IOSerializer.Instance.StructToBytes(Member.AngleMax, valBuf, startIndex);
                case 4: return IOSerializer.Instance.StructToBytes(Member.Margin, valBuf, startIndex);
                default: return 0;
            }
        }

        /// <summary>
        /// Convert rounds and range-checks: a double 3.6 for Behave becomes 4, while 300 for
        /// Enabled or -1 for DistMax throws OverflowException instead of wrapping, and null becomes
        /// 0.
        /// </summary>
        public override bool SetValue(byte memId, object newVal)
        {
			switch (memId)
			{
                case 0: Member.Enabled = Convert.ToByte(newVal); break;
                case 1: Member.Behave = Convert.ToByte(newVal); break;
                case 2: Member.DistMax = Convert.ToUInt16(newVal); break;
                case 3: Member.AngleMax = Convert.ToInt16(newVal); break;
                case 4: Member.Margin = Convert.ToUInt16(newVal); break;
                default: return false;
            }
            return true;
        }

        /// <summary>
        /// The field is boxed into valBuf and its size is taken from that box; an unknown id leaves
        /// valBuf as it was and returns 0.
        /// </summary>
        public override int GetValue(byte memId, ref object valBuf)
        {
			switch (memId)
			{
                case 0: valBuf = Member.Enabled; break;
                case 1: valBuf = Member.Behave; break;
                case 2: valBuf = Member.DistMax; break;
                case 3: valBuf = Member.AngleMax; break;
                case 4: valBuf = Member.Margin; break;
                default: return 0;
            }
            return UObjUtility.GetMemSize(valBuf);
        }

        /// <summary>
        /// Copies field by field; a null source returns false, but a source of another UObjBase
        /// subclass makes the cast throw InvalidCastException.
        /// </summary>
        public override bool SetValue(UObjBase uobj)
        {
            if (uobj == null) return false;
            var val = (UObjAvoidSetting) uobj;
			Member.Enabled = val.Member.Enabled;
			Member.Behave = val.Member.Behave;
			Member.DistMax = val.Member.DistMax;
			Member.AngleMax = val.Member.AngleMax;
			Member.Margin = val.Member.Margin;
            return true;
        }
        #endregion Auto
    }
}
