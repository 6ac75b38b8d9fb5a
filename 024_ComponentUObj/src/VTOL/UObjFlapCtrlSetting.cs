using System;
using System.Runtime.InteropServices;
using Component.Share;

namespace Component.UObj.VTOL
{
    public class UObjFlapCtrlSetting : UObjBase
    {
        /// <summary>
        /// Pack = 1 puts two bytes and then two UInt16 fields back to back, 1 + 1 + 2 + 2 = 6
        /// bytes. There is no padding before PitchLim.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public Byte Enabled;
            public Byte SlewRate;
            public UInt16 PitchLim;
            public UInt16 AltErrLim;
        }//end of struct MemberVar

        public MemberVar Member;

        private void InitMetaData()
        {
        }//end of method InitMetaData()

        public UObjFlapCtrlSetting() : base(UObjType.UOBJ_FLAPCTRLSETTING_ID)
        {
            InitMetaData();
            // Enabled starts at 0. SlewRate, PitchLim and AltErrLim all start at 0xA, which is 10.
            Member.Enabled = 0x0;
            Member.SlewRate = 0xA;
            Member.PitchLim = 0xA;
            Member.AltErrLim = 0xA;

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
            // A null argument or another type returns false and leaves Member as it was.
            UObjFlapCtrlSetting src = uobj as UObjFlapCtrlSetting;
            if (src == null)
            {

                return false;
            }

            // Each field is copied separately, so a new MemberVar field needs a line here too.
            Member.Enabled = src.Member.Enabled;
            Member.SlewRate = src.Member.SlewRate;
            Member.PitchLim = src.Member.PitchLim;
            Member.AltErrLim = src.Member.AltErrLim;

            return true;
        }//end of method SetValue(UObjBase)
    }//end of class UObjFlapCtrlSetting
}//end of namespace Component.UObj.VTOL
