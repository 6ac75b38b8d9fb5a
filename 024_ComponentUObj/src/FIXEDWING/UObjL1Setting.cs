/*
 * Describes a fixed-wing L1 setting made of three 32-bit floats packed into 12 bytes. InitMetaData
 * registers each float as a real field at offsets 0, 4 and 8, each with a printf-style display
 * format. The constructor runs InitMetaData once the base has the L1 setting type id. Every get
 * and set override forwards to UObjBase.
 */
using System.Runtime.InteropServices;

namespace Component.UObj.FIXEDWING
{
    public class UObjL1Setting : UObjBase
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct MemberVar
        {
            public float Period;
            public float Damping;
            public float XTrackIGain;
        }

        public MemberVar Member;

        private void InitMetaData()
        {
            RealField objField;
            int index;

            Members = new UObjMemberMetaData[3];

            index = 0;
            // Damping is shown with three decimals while the other two use two; this is the only
            // difference among the three entries.
            objField = new RealField(0, 4, "%5.2f", "Period");
            Members[index++] = objField;
            objField = new RealField(4, 4, "%5.3f", "Damping");
            Members[index++] = objField;
            objField = new RealField(8, 4, "%5.2f", "XTrackIGain");
            Members[index++] = objField;

            // 3 floats × 4 bytes = 12.
            BufSize = 12;
        }

        public UObjL1Setting() : base(UObjType.UOBJ_FIXEDWING_L1SETTING_ID)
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
