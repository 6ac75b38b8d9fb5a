using System;
using System.Runtime.InteropServices;
using Component.Share;

namespace Component.UObj.VTOL
{
    public class UObjDescentPos : UObjBase
    {
        /// <summary>
        /// With Pack = 1 the layout is three Int32 fields then one Int16, 3 × 4 + 2 = 14 bytes with
        /// no padding. Field order is the layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public Int32 Lat;
            public Int32 Lng;
            public Int32 Alt;
            public Int16 Radius;
        }//end of struct MemberVar

        public MemberVar Member;

        private void InitMetaData()
        {
        }//end of method InitMetaData()

        public UObjDescentPos() : base(UObjType.UOBJ_DESCENTPOS_ID)
        {
            InitMetaData();
            Member.Lat = 0;
            Member.Lng = 0;
            Member.Alt = 0;
            // Radius is the only field with a non-zero default, 50. The position fields start at
            // 0.
            Member.Radius = 50;

        }//end of ctor()

        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            return base.SetValue(memId, newVal, startIndex);
        }//end of method SetValue(byte[])

        // return number of bytes written
        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            return base.GetValue(memId, valBuf, startIndex);
        }//end of method GetValue(byte[])

        public override bool SetValue(byte memId, object newVal)
        {
            return base.SetValue(memId, newVal);
        }//end of method SetValue(byte, object)

        // return number of bytes written
        public override int GetValue(byte memId, ref object valBuf)
        {
            return base.GetValue(memId, ref valBuf);
        }//end of method GetValue(ref object)

        public override bool SetValue(UObjBase uobj)
        {
            // A null argument or a different type returns false without touching Member.
            UObjDescentPos src = uobj as UObjDescentPos;
            if (src == null)
            {

                return false;
            }

            // Every field must appear here for the copy to be complete.
            Member.Lat = src.Member.Lat;
            Member.Lng = src.Member.Lng;
            Member.Alt = src.Member.Alt;
            Member.Radius = src.Member.Radius;

            return true;
        }//end of method SetValue(UObjBase)
    }//end of class UObjDescentPos
}//end of namespace Component.UObj.VTOL
