/*
 * Keeps six one-byte status values, addressable by member id 0 to 5 in declaration order, which
 * match the names registered at construction. Single fields move in and out as raw bytes through
 * IOSerializer or as boxed objects. SetValue(UObjBase) replaces all six at once from another
 * instance of the same class.
 */
using System;
using System.Runtime.InteropServices;
using MAVLink;

namespace Component.UObj.COPTER
{
    public class UObjSysInfoEx : UObjBase
    {
        /// <summary>
        /// All six fields are bytes, so Pack = 1 adds no change here; the struct is 6 bytes with
        /// Reserve last.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public byte FlightMode; // = uint8_t,
            public byte FlightStage; // = uint8_t,
            public byte ClimbState; // = uint8_t,
            public byte RTLState; // = uint8_t,
            public byte LndCpltMaybe; // = uint8_t,
            public byte Reserve; // = uint8_t,
        }

        public MemberVar Member;
        #region Auto

        /// <summary>
        /// Registration order fixes the ids; Reserve is registered like the others, so it can be
        /// read and written by name or by id 5.
        /// </summary>
        private void InitMetaData()
        {
			MemberDictionary.Add("FlightMode", 0);
			MemberDictionary.Add("FlightStage", 1);
			MemberDictionary.Add("ClimbState", 2);
			MemberDictionary.Add("RTLState", 3);
			MemberDictionary.Add("LndCpltMaybe", 4);
			MemberDictionary.Add("Reserve", 5);
		}

        public UObjSysInfoEx() : base(UObjType.UOBJ_COPTER_SYSINFOEX_ID)
        {
            InitMetaData();
        }

        /// <summary>
        /// Each case consumes exactly one byte at startIndex, so a caller walking a buffer advances
        /// by one per field. Ids above 5 return false and leave Member as it was.
        /// </summary>
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
			switch (memId)
			{
                case 0: IOSerializer.Instance.BytesToStruct(newVal, startIndex, sizeof(byte), ref Member.FlightMode); break;
                case 1: IOSerializer.Instance.BytesToStruct(newVal, startIndex, sizeof(byte), ref Member.FlightStage); break;
                case 2: IOSerializer.Instance.BytesToStruct(newVal, startIndex, sizeof(byte), ref Member.ClimbState); break;
                case 3: IOSerializer.Instance.BytesToStruct(newVal, startIndex, sizeof(byte), ref Member.RTLState); break;
                case 4: IOSerializer.Instance.BytesToStruct(newVal, startIndex, sizeof(byte), ref Member.LndCpltMaybe); break;
                case 5: IOSerializer.Instance.BytesToStruct(newVal, startIndex, sizeof(byte), ref Member.Reserve); break;
                default: return false;
            }
            return true;
        }

        /// <summary>
        /// The result is StructToBytes's return for the field, or 0 for an unknown id.
        /// </summary>
        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
			switch (memId)
			{
                case 0: return IOSerializer.Instance.StructToBytes(Member.FlightMode, valBuf, startIndex);
                case 1: return IOSerializer.Instance.StructToBytes(Member.FlightStage, valBuf, startIndex);
                case 2: return IOSerializer.Instance.StructToBytes(Member.ClimbState, valBuf, startIndex);
                case 3: return IOSerializer.Instance.StructToBytes(Member.RTLState, valBuf, startIndex);
                case 4: return IOSerializer.Instance.StructToBytes(Member.LndCpltMaybe, valBuf, startIndex);
                case 5: return IOSerializer.Instance.StructToBytes(Member.Reserve, valBuf, startIndex);
                default: return 0;
            }
        }

        /// <summary>
        /// Convert.ToByte throws OverflowException for values outside 0 to 255, such as 256 or -1,
        /// rounds 2.5 to 2 and 3.5 to 4, and turns null into 0.
        /// </summary>
        public override bool SetValue(byte memId, object newVal)
        {
			switch (memId)
			{
                case 0: Member.FlightMode = Convert.ToByte(newVal); break;
                case 1: Member.FlightStage = Convert.ToByte(newVal); break;
                case 2: Member.ClimbState = Convert.ToByte(newVal); break;
                case 3: Member.RTLState = Convert.ToByte(newVal); break;
                case 4: Member.LndCpltMaybe = Convert.ToByte(newVal); break;
                case 5: Member.Reserve = Convert.ToByte(newVal); break;
                default: return false;
            }
            return true;
        }

        /// <summary>
        /// valBuf receives a boxed byte whose size comes from UObjUtility.GetMemSize on that box;
        /// unknown ids return 0 without touching valBuf.
        /// </summary>
        public override int GetValue(byte memId, ref object valBuf)
        {
			switch (memId)
			{
                case 0: valBuf = Member.FlightMode; break;
                case 1: valBuf = Member.FlightStage; break;
                case 2: valBuf = Member.ClimbState; break;
                case 3: valBuf = Member.RTLState; break;
                case 4: valBuf = Member.LndCpltMaybe; break;
                case 5: valBuf = Member.Reserve; break;
                default: return 0;
            }
            return UObjUtility.GetMemSize(valBuf);
        }

        /// <summary>
        /// A null source yields false; a source of a different UObjBase subclass throws
        /// InvalidCastException at the cast before any field is copied.
        /// </summary>
        public override bool SetValue(UObjBase uobj)
        {
            if (uobj == null) return false;
            var val = (UObjSysInfoEx) uobj;
			Member.FlightMode = val.Member.FlightMode;
			Member.FlightStage = val.Member.FlightStage;
			Member.ClimbState = val.Member.ClimbState;
			Member.RTLState = val.Member.RTLState;
			Member.LndCpltMaybe = val.Member.LndCpltMaybe;
			Member.Reserve = val.Member.Reserve;
            return true;
        }
        #endregion Auto
    }
}
