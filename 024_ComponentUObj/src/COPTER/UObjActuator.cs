/*
 * Describes a copter actuator object of 12 bytes: four signed 16-bit axis or throttle values
 * followed by four single-byte flags. MemberVar fixes the packed byte layout, and InitMetaData
 * builds one metadata entry per struct field with a matching offset and width. The constructor
 * gives the base the actuator type id, then runs InitMetaData. Every value access override passes
 * straight through to UObjBase.
 */
using System.Runtime.InteropServices;

namespace Component.UObj.COPTER
{
    public class UObjActuator : UObjBase
    {
        /// <summary>
        /// Pack = 1 removes padding, so each byte offset is the running sum of the earlier field
        /// sizes: the four shorts fill bytes 0 to 7 and the four bytes sit at 8 to 11.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct MemberVar
        {
            public short Roll;
            public short Pitch;
            public short Yaw;
            public short Thr;
            public byte TestCH;
            public byte Locked;
            public byte CalibEn;
            public byte StopThr;
        }

        public MemberVar Member;

        private void InitMetaData()
        {
            IntegerField objField;
            int index;

            // The array holds exactly eight entries, one per MemberVar field in declaration order,
            // so an entry's position here matches its field's order in the struct.
            Members = new UObjMemberMetaData[8];

            index = 0;
            objField = new IntegerField(0, 2, "%d", "Roll");
            Members[index++] = objField;
            objField = new IntegerField(2, 2, "%d", "Pitch");
            Members[index++] = objField;
            objField = new IntegerField(4, 2, "%d", "Yaw");
            Members[index++] = objField;
            objField = new IntegerField(6, 2, "%d", "Thr");
            Members[index++] = objField;
            objField = new IntegerField(8, 1, "%u", "TestCH");
            Members[index++] = objField;
            objField = new IntegerField(9, 1, "%u", "Locked");
            Members[index++] = objField;
            objField = new IntegerField(10, 1, "%u", "CalibEn");
            Members[index++] = objField;
            objField = new IntegerField(11, 1, "%u", "StopThr");
            Members[index++] = objField;

            // 12 is the packed struct size: 4 × 2 bytes for the shorts plus 4 × 1 byte for the
            // flags.
            BufSize = 12;
        }

        public UObjActuator() : base(UObjType.UOBJ_COPTER_ACTUATOR_ID)
        {
            InitMetaData();
        }

        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            return base.SetValue(memId, newVal, startIndex);
        }

        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            return base.GetValue(memId, valBuf, startIndex);
        }

        public override bool SetValue(byte memId, object newVal)
        {
            return base.SetValue(memId, newVal);
        }

        public override int GetValue(byte memId, ref object valBuf)
        {
            return base.GetValue(memId, ref valBuf);
        }

        public override bool SetValue(UObjBase uobj)
        {
            return base.SetValue(uobj);
        }

    }
}
