using System;
using System.Runtime.InteropServices;
using Component.Share;

namespace Component.UObj.VTOL
{
    public class UObjL1Status : UObjBase
    {
        /// <summary>
        /// Pack = 1 removes padding, so the fields sit back to back in declaration order: 7 floats
        /// × 4 bytes + 1 byte = 29 bytes. Reordering or retyping a field changes that layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public Single LateralAcc;
            public Single Distance;
            public Single XTrackErr;
            public Single XTrackITerm;
            public Single TargetBearing;
            public Single NavBearing;
            public Single BearingErr;
            public Byte CircleMode;
        }//end of struct MemberVar

        public MemberVar Member;

        private void InitMetaData()
        {
        }//end of method InitMetaData()

        /// <summary>
        /// The base constructor gets this type's ID. All floats then start at 0.0 and CircleMode at
        /// 0.
        /// </summary>
        public UObjL1Status() : base(UObjType.UOBJ_L1STATUS_ID)
        {
            InitMetaData();
            Member.LateralAcc = 0.0F;
            Member.Distance = 0.0F;
            Member.XTrackErr = 0.0F;
            Member.XTrackITerm = 0.0F;
            Member.TargetBearing = 0.0F;
            Member.NavBearing = 0.0F;
            Member.BearingErr = 0.0F;
            Member.CircleMode = 0x0;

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
            // `as` gives null both for a null argument and for any other UObjBase type. Either way
            // the copy is refused with false and Member is left unchanged.
            UObjL1Status src = uobj as UObjL1Status;
            if (src == null)
            {

                return false;
            }

            // Fields are copied one by one, so a field added to MemberVar needs its own line here
            // or it is never copied.
            Member.LateralAcc = src.Member.LateralAcc;
            Member.Distance = src.Member.Distance;
            Member.XTrackErr = src.Member.XTrackErr;
            Member.XTrackITerm = src.Member.XTrackITerm;
            Member.TargetBearing = src.Member.TargetBearing;
            Member.NavBearing = src.Member.NavBearing;
            Member.BearingErr = src.Member.BearingErr;
            Member.CircleMode = src.Member.CircleMode;

            return true;
        }//end of method SetValue(UObjBase)
    }//end of class UObjL1Status
}//end of namespace Component.UObj.VTOL
