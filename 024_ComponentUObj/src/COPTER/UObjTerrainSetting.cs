/*
 * Wraps a single one-byte setting as member id 0. It offers the same byte-buffer, boxed-object and
 * whole-object copy operations as the classes beside it, each accepting only that one id.
 */
using System;
using System.Runtime.InteropServices;
using MAVLink;

namespace Component.UObj.COPTER
{
    public class UObjTerrainSetting : UObjBase
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public byte Enabled; // = uint8_t,
        }

        public MemberVar Member;
        #region Auto

        private void InitMetaData()
        {
			MemberDictionary.Add("Enabled", 0);
		}

        public UObjTerrainSetting() : base(UObjType.UOBJ_COPTER_TERRAINSETTING_ID)
        {
            InitMetaData();
        }

        /// <summary>
        /// Only id 0 is accepted, reading one byte at startIndex; any other id returns false.
        /// </summary>
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
			switch (memId)
			{
                case 0: IOSerializer.Instance.BytesToStruct(newVal, startIndex, sizeof(byte), ref Member.Enabled); break;
                default: return false;
            }
            return true;
        }

        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
			switch (memId)
			{
                case 0: return IOSerializer.Instance.StructToBytes(Member.Enabled, valBuf, startIndex);
                default: return 0;
            }
        }

        /// <summary>
        /// Convert.ToByte rejects 256 or -1 with OverflowException; true converts to 1 and false to
        /// 0.
        /// </summary>
        public override bool SetValue(byte memId, object newVal)
        {
			switch (memId)
			{
                case 0: Member.Enabled = Convert.ToByte(newVal); break;
                default: return false;
            }
            return true;
        }

        /// <summary>
        /// Returns 0 and leaves valBuf unchanged for any id but 0.
        /// </summary>
        public override int GetValue(byte memId, ref object valBuf)
        {
			switch (memId)
			{
                case 0: valBuf = Member.Enabled; break;
                default: return 0;
            }
            return UObjUtility.GetMemSize(valBuf);
        }

        /// <summary>
        /// Null yields false; a source of another subclass throws at the cast.
        /// </summary>
        public override bool SetValue(UObjBase uobj)
        {
            if (uobj == null) return false;
            var val = (UObjTerrainSetting) uobj;
			Member.Enabled = val.Member.Enabled;
            return true;
        }
        #endregion Auto
    }
}
