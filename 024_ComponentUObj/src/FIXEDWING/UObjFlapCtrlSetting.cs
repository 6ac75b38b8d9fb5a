/*
 * Describes a 6-byte fixed-wing flap control setting: two single-byte values followed by two
 * unsigned 16-bit values. InitMetaData registers one integer field per struct member at its packed
 * offset and sets the total buffer size. The constructor passes the flap setting type id to
 * UObjBase before calling InitMetaData. The get and set overrides use the base methods as they
 * are.
 */
using System.Runtime.InteropServices;

namespace Component.UObj.FIXEDWING
{
    public class UObjFlapCtrlSetting : UObjBase
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct MemberVar
        {
            public byte Enabled;
            public byte SlewRate;
            public ushort PitchLim;
            public ushort AltErrLim;
        }

        public MemberVar Member;

        private void InitMetaData()
        {
            IntegerField objField;
            int index;

            // Four entries, one per MemberVar field, in declaration order.
            Members = new UObjMemberMetaData[4];

            index = 0;
            objField = new IntegerField(0, 1, "%u", "Enabled");
            Members[index++] = objField;
            objField = new IntegerField(1, 1, "%u", "SlewRate");
            Members[index++] = objField;
            objField = new IntegerField(2, 2, "%d", "PitchLim");
            Members[index++] = objField;
            objField = new IntegerField(4, 2, "%d", "AltErrLim");
            Members[index++] = objField;

            // 6 bytes = 1 + 1 + 2 + 2, with no padding because of Pack = 1, so PitchLim starts at
            // offset 2, right after the two single bytes.
            BufSize = 6;
        }

        public UObjFlapCtrlSetting() : base(UObjType.UOBJ_FIXEDWING_FLAPCTRLSETTING_ID)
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
