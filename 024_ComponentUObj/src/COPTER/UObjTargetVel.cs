/*
 * Stores a float vector of X, Y and Z, reachable by member ids 0, 1 and 2 as registered in the
 * constructor. Any one component can be decoded from or encoded into a byte buffer with
 * IOSerializer, or assigned and read as a boxed object. SetValue(UObjBase) copies all three from
 * another instance of this class.
 */
using System;
using System.Runtime.InteropServices;
using MAVLink;

namespace Component.UObj.COPTER
{
    public class UObjTargetVel : UObjBase
    {
        /// <summary>
        /// Sequential layout with Pack = 1 gives 12 bytes: X, then Y, then Z, 4 bytes each.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public float X; // = float,
            public float Y; // = float,
            public float Z; // = float,
        }

        public MemberVar Member;
        #region Auto

        private void InitMetaData()
        {
			MemberDictionary.Add("X", 0);
			MemberDictionary.Add("Y", 1);
			MemberDictionary.Add("Z", 2);
		}

        public UObjTargetVel() : base(UObjType.UOBJ_COPTER_TARGETVEL_ID)
        {
            InitMetaData();
        }

        /// <summary>
        /// Only the addressed component changes; each case takes sizeof(float), 4 bytes, from
        /// newVal at startIndex.
        /// </summary>
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
			switch (memId)
			{
                case 0: IOSerializer.Instance.BytesToStruct(newVal, startIndex, sizeof(float), ref Member.X); break;
                case 1: IOSerializer.Instance.BytesToStruct(newVal, startIndex, sizeof(float), ref Member.Y); break;
                case 2: IOSerializer.Instance.BytesToStruct(newVal, startIndex, sizeof(float), ref Member.Z); break;
                default: return false;
            }
            return true;
        }

        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
			switch (memId)
			{
                case 0: return IOSerializer.Instance.StructToBytes(Member.X, valBuf, startIndex);
                case 1: return IOSerializer.Instance.StructToBytes(Member.Y, valBuf, startIndex);
                case 2: return IOSerializer.Instance.StructToBytes(Member.Z, valBuf, startIndex);
                default: return 0;
            }
        }

        /// <summary>
        /// Values go through Convert.ToSingle, so an int 5 becomes 5.0f and a string such as "abc"
        /// throws FormatException.
        /// </summary>
        public override bool SetValue(byte memId, object newVal)
        {
			switch (memId)
			{
                case 0: Member.X = Convert.ToSingle(newVal); break;
                case 1: Member.Y = Convert.ToSingle(newVal); break;
                case 2: Member.Z = Convert.ToSingle(newVal); break;
                default: return false;
            }
            return true;
        }

        /// <summary>
        /// An id of 3 or more returns 0 and leaves valBuf as it was.
        /// </summary>
        public override int GetValue(byte memId, ref object valBuf)
        {
			switch (memId)
			{
                case 0: valBuf = Member.X; break;
                case 1: valBuf = Member.Y; break;
                case 2: valBuf = Member.Z; break;
                default: return 0;
            }
            return UObjUtility.GetMemSize(valBuf);
        }

        /// <summary>
        /// Null gives false; casting a different UObjBase subtype throws InvalidCastException.
        /// </summary>
        public override bool SetValue(UObjBase uobj)
        {
            if (uobj == null) return false;
            var val = (UObjTargetVel) uobj;
			Member.X = val.Member.X;
			Member.Y = val.Member.Y;
			Member.Z = val.Member.Z;
            return true;
        }
        #endregion Auto
    }
}
