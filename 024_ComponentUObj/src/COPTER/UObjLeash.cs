/*
 * Stores four signed 16-bit values and lets callers read or write any one of them by member id 0
 * to 3, in declaration order, either from a byte buffer via IOSerializer or from a boxed object.
 * SetValue(UObjBase) replaces all four from another instance of the same class, and the
 * constructor registers the name-to-id table these ids follow.
 */
using System;
using System.Runtime.InteropServices;
using MAVLink;

namespace Component.UObj.COPTER
{
    public class UObjLeash : UObjBase
    {
        /// <summary>
        /// With Pack = 1 the four shorts sit back to back, 8 bytes in total, Horizon first.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public short Horizon; // = short,
            public short UpZ; // = short,
            public short DownZ; // = short,
            public short Track; // = short,
        }

        public MemberVar Member;
        #region Auto

        private void InitMetaData()
        {
			MemberDictionary.Add("Horizon", 0);
			MemberDictionary.Add("UpZ", 1);
			MemberDictionary.Add("DownZ", 2);
			MemberDictionary.Add("Track", 3);
		}

        public UObjLeash() : base(UObjType.UOBJ_COPTER_LEASH_ID)
        {
            InitMetaData();
        }

        /// <summary>
        /// Every case reads sizeof(short), 2 bytes, from newVal at startIndex into one field; the
        /// other fields keep their values, and ids above 3 return false without change.
        /// </summary>
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
			switch (memId)
			{
                case 0: IOSerializer.Instance.BytesToStruct(newVal, startIndex, sizeof(short), ref Member.Horizon); break;
                case 1: IOSerializer.Instance.BytesToStruct(newVal, startIndex, sizeof(short), ref Member.UpZ); break;
                case 2: IOSerializer.Instance.BytesToStruct(newVal, startIndex, sizeof(short), ref Member.DownZ); break;
                case 3: IOSerializer.Instance.BytesToStruct(newVal, startIndex, sizeof(short), ref Member.Track); break;
                default: return false;
            }
            return true;
        }

        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
			switch (memId)
			{
                case 0: return IOSerializer.Instance.StructToBytes(Member.Horizon, valBuf, startIndex);
                case 1: return IOSerializer.Instance.StructToBytes(Member.UpZ, valBuf, startIndex);
                case 2: return IOSerializer.Instance.StructToBytes(Member.DownZ, valBuf, startIndex);
                case 3: return IOSerializer.Instance.StructToBytes(Member.Track, valBuf, startIndex);
                default: return 0;
            }
        }

        /// <summary>
        /// Convert.ToInt16 accepts any IConvertible; 32768 or -32769 throws OverflowException, and
        /// 12.5 rounds to 12 under banker's rounding.
        /// </summary>
        public override bool SetValue(byte memId, object newVal)
        {
			switch (memId)
			{
                case 0: Member.Horizon = Convert.ToInt16(newVal); break;
                case 1: Member.UpZ = Convert.ToInt16(newVal); break;
                case 2: Member.DownZ = Convert.ToInt16(newVal); break;
                case 3: Member.Track = Convert.ToInt16(newVal); break;
                default: return false;
            }
            return true;
        }

        /// <summary>
        /// An unknown id returns 0 and leaves valBuf unchanged, so the result must be checked
        /// before valBuf is used.
        /// </summary>
        public override int GetValue(byte memId, ref object valBuf)
        {
			switch (memId)
			{
                case 0: valBuf = Member.Horizon; break;
                case 1: valBuf = Member.UpZ; break;
                case 2: valBuf = Member.DownZ; break;
                case 3: valBuf = Member.Track; break;
                default: return 0;
            }
            return UObjUtility.GetMemSize(valBuf);
        }

        /// <summary>
        /// Null is rejected with false; any other UObjBase subtype throws at the cast.
        /// </summary>
        public override bool SetValue(UObjBase uobj)
        {
            if (uobj == null) return false;
            var val = (UObjLeash) uobj;
			Member.Horizon = val.Member.Horizon;
			Member.UpZ = val.Member.UpZ;
			Member.DownZ = val.Member.DownZ;
			Member.Track = val.Member.Track;
            return true;
        }
        #endregion Auto
    }
}
