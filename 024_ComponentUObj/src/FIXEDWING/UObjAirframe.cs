using System;
using System.Runtime.InteropServices;
using Component.Share;

namespace Component.UObj.FIXEDWING
{
    public class UObjAirframe : UObjBase
    {
        /// <summary>
        /// Pack = 1 gives five single-byte fields, 5 bytes in total. MixGain is the only signed
        /// one, with a range of -128 to 127.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public Byte WingType;
            public Byte RudType;
            public SByte MixGain;
            public Byte RudMix;
            public Byte FlapMix;
        }//end of struct MemberVar

        public MemberVar Member;

        private void InitMetaData()
        {
        }//end of method InitMetaData()

        public UObjAirframe() : base(UObjType.UOBJ_AIRFRAME_ID)
        {
            InitMetaData();
            Member.WingType = 0x0;
            Member.RudType = 0x01;
            // MixGain = 50 and RudMix = 0x32 hold the same value, 50. RudType starts at 1 and
            // FlapMix at 2.
            Member.MixGain = 50;
            Member.RudMix = 0x32;
            Member.FlapMix = 0x02;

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
            // A null argument or a different type returns false and leaves Member unchanged.
            UObjAirframe src = uobj as UObjAirframe;
            if (src == null)
            {

                return false;
            }

            // Each field must be listed here for the copy to be complete.
            Member.WingType = src.Member.WingType;
            Member.RudType = src.Member.RudType;
            Member.MixGain = src.Member.MixGain;
            Member.RudMix = src.Member.RudMix;
            Member.FlapMix = src.Member.FlapMix;

            return true;
        }//end of method SetValue(UObjBase)
    }//end of class UObjAirframe
}//end of namespace Component.UObj.FIXEDWING
