/*
 * Describes a fixed-wing TECS information object of 78 packed bytes: sixteen 32-bit floats, then
 * two single-byte flags, a 16-bit value, a 32-bit value and three more 16-bit values. InitMetaData
 * builds 23 metadata entries in struct order, using real fields for the floats and integer fields
 * for the rest, each at its packed offset. The constructor runs InitMetaData after the base
 * receives the TECS info type id. Reads and writes go through UObjBase unchanged.
 */
using System.Runtime.InteropServices;

namespace Component.UObj.FIXEDWING
{
    public class UObjTECSInfo : UObjBase
    {
        /// <summary>
        /// Pack = 1 keeps the marshalled size at 78. With default packing, the 4-byte int member
        /// would round the struct size up to a multiple of 4, giving 80 bytes, although the field
        /// offsets themselves would not move.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct MemberVar
        {
            public float SKEest;
            public float SKEdem;
            public float SKEdot;
            public float SKEdotDem;
            public float SPEest;
            public float SPEdem;
            public float SPEdot;
            public float SPEdotDem;
            public float STEerr;
            public float STEdot;
            public float STEdotDem;
            public float STEdotErr;
            public float SEBdem;
            public float SEBerr;
            public float SEBdotDem;
            public float SEBdotErr;
            public byte UnderSpeed;
            public byte BadDescent;
            public short TAS;
            public int HgtDem;
            public short HgtRateDem;
            public short SpdDem;
            public short SpdRateDem;
        }

        public MemberVar Member;

        private void InitMetaData()
        {
            UObjMemberMetaData objField;
            int index;

            // 23 entries: 16 floats plus 7 integer members, in declaration order.
            Members = new UObjMemberMetaData[23];

            index = 0;
            objField = new RealField(0, 4, "%5.2f", "SKEest");
            Members[index++] = objField;
            objField = new RealField(4, 4, "%5.2f", "SKEdem");
            Members[index++] = objField;
            objField = new RealField(8, 4, "%5.2f", "SKEdot");
            Members[index++] = objField;
            objField = new RealField(12, 4, "%5.2f", "SKEdotDem");
            Members[index++] = objField;
            objField = new RealField(16, 4, "%5.2f", "SPEest");
            Members[index++] = objField;
            objField = new RealField(20, 4, "%5.2f", "SPEdem");
            Members[index++] = objField;
            objField = new RealField(24, 4, "%5.2f", "SPEdot");
            Members[index++] = objField;
            objField = new RealField(28, 4, "%5.2f", "SPEdotDem");
            Members[index++] = objField;
            objField = new RealField(32, 4, "%5.2f", "STEerr");
            Members[index++] = objField;
            objField = new RealField(36, 4, "%5.2f", "STEdot");
            Members[index++] = objField;
            objField = new RealField(40, 4, "%5.2f", "STEdotDem");
            Members[index++] = objField;
            objField = new RealField(44, 4, "%5.2f", "STEdotErr");
            Members[index++] = objField;
            // From SEBdem on, the float entries use a width of 7 instead of 5; only the display
            // format changes.
            objField = new RealField(48, 4, "%7.2f", "SEBdem");
            Members[index++] = objField;
            objField = new RealField(52, 4, "%7.2f", "SEBerr");
            Members[index++] = objField;
            objField = new RealField(56, 4, "%7.2f", "SEBdotDem");
            Members[index++] = objField;
            objField = new RealField(60, 4, "%7.2f", "SEBdotErr");
            Members[index++] = objField;
            // The integer entries start at 64, the end of the sixteen 4-byte floats (16 × 4).
            objField = new IntegerField(64, 1, "%u", "UnderSpeed");
            Members[index++] = objField;
            objField = new IntegerField(65, 1, "%u", "BadDescent");
            Members[index++] = objField;
            objField = new IntegerField(66, 2, "%d", "TAS");
            Members[index++] = objField;
            // HgtDem is the only 4-byte integer, so the next offset jumps from 68 to 72.
            objField = new IntegerField(68, 4, "%d", "HgtDem");
            Members[index++] = objField;
            objField = new IntegerField(72, 2, "%d", "HgtRateDem");
            Members[index++] = objField;
            objField = new IntegerField(74, 2, "%d", "SpdDem");
            Members[index++] = objField;
            objField = new IntegerField(76, 2, "%d", "SpdRateDem");
            Members[index++] = objField;

            // 78 = 64 for the floats + 2 flag bytes + 2 for TAS + 4 for HgtDem + 3 × 2 for the
            // remaining shorts.
            BufSize = 78;
        }

        /// <summary>
        /// Members and BufSize are only set after the base constructor returns, because
        /// InitMetaData runs in this constructor's body.
        /// </summary>
        public UObjTECSInfo() : base(UObjType.UOBJ_FIXEDWING_TECSINFO_ID)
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
