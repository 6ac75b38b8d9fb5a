/*
 * Holds a three-component single-precision vector whose X, Y and Z are addressed as member ids 0,
 * 1 and 2. Each component can be filled from or written to a byte buffer through IOSerializer, or
 * set or read as a boxed object. All three can also be copied from another instance of this class.
 */
using System;
using System.Runtime.InteropServices;
using MAVLink;

namespace Component.UObj.COPTER
{
    public class UObjTargetAccel : UObjBase
    {
        /// <summary>
        /// Three floats packed with no padding take 12 bytes: X at offset 0, Y at 4, Z at 8.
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

        public UObjTargetAccel() : base(UObjType.UOBJ_COPTER_TARGETACCEL_ID)
        {
            InitMetaData();
        }

        /// <summary>
        /// Reads 4 bytes at startIndex for the chosen component; ids above 2 return false and
        /// change nothing.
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
        /// Convert.ToSingle narrows a double, so 0.1 is stored as the nearest float; a non-numeric
        /// string throws FormatException.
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
        /// An unknown id returns 0 with valBuf untouched.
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
        /// Returns false on null; a different subclass throws at the cast.
        /// </summary>
        public override bool SetValue(UObjBase uobj)
        {
            if (uobj == null) return false;
            var val = (UObjTargetAccel) uobj;
			Member.X = val.Member.X;
			Member.Y = val.Member.Y;
			Member.Z = val.Member.Z;
            return true;
        }
        #endregion Auto
    }
}
