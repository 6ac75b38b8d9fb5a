/*
 * Describes fixed-wing L1 status: seven 32-bit floats followed by a one-byte mode flag, 29 bytes
 * in all with no padding. InitMetaData fills the eight metadata entries in struct order, using
 * real fields for the floats and an integer field for the flag. The constructor runs InitMetaData
 * after handing the L1 status type id to UObjBase. The get and set overrides add no logic of their
 * own.
 */
using System.Runtime.InteropServices;

namespace Component.UObj.FIXEDWING
{
    public class UObjL1Status : UObjBase
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct MemberVar
        {
            public float LateralAcc;
            public float Distance;
            public float XTrackErr;
            public float XTrackITerm;
            public float TargetBearing;
            public float NavBearing;
            public float BearingErr;
            public byte CircleMode;
        }

        public MemberVar Member;

        private void InitMetaData()
        {
            // Declared as the base metadata type so that both RealField and IntegerField instances
            // can be assigned to it.
            UObjMemberMetaData objField;
            int index;

            Members = new UObjMemberMetaData[8];

            index = 0;
            objField = new RealField(0, 4, "%5.2f", "LateralAcc");
            Members[index++] = objField;
            objField = new RealField(4, 4, "%7.2f", "Distance");
            Members[index++] = objField;
            objField = new RealField(8, 4, "%7.2f", "XTrackErr");
            Members[index++] = objField;
            objField = new RealField(12, 4, "%5.2f", "XTrackITerm");
            Members[index++] = objField;
            objField = new RealField(16, 4, "%5.2f", "TargetBearing");
            Members[index++] = objField;
            objField = new RealField(20, 4, "%5.2f", "NavBearing");
            Members[index++] = objField;
            // BearingErr uses a width of 6, Distance and XTrackErr a width of 7, and the rest a
            // width of 5; only the display format differs between these float entries.
            objField = new RealField(24, 4, "%6.2f", "BearingErr");
            Members[index++] = objField;
            objField = new IntegerField(28, 1, "%u", "CircleMode");
            Members[index++] = objField;

            // 7 × 4 + 1 = 29. The odd size relies on Pack = 1, which keeps the trailing byte from
            // being padded out to a multiple of 4.
            BufSize = 29;
        }

        public UObjL1Status() : base(UObjType.UOBJ_FIXEDWING_L1STATUS_ID)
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
