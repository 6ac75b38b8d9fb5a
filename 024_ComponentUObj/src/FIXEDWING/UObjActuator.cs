/*
 * Holds the fixed-wing actuator values in a byte-packed struct and registers them under the
 * actuator object id passed to UObjBase. Access by member id, whether as bytes or as objects, goes
 * through to the base class unchanged. This class itself only supplies the defaults and the copy
 * from another actuator object.
 */
using System;
using System.Runtime.InteropServices;
using Component.Share;

namespace Component.UObj.FIXEDWING
{
    public class UObjActuator : UObjBase
    {
        /// <summary>
        /// Pack = 1 leaves no padding, so the struct is six Int16 fields followed by four bytes, 6
        /// × 2 + 4 = 16 bytes in declared order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public Int16 Aileron;
            public Int16 Elevator;
            public Int16 Rudder;
            public Int16 Throttle;
            public Int16 Flap;
            public Int16 Steer;
            public Byte TestCH;
            public Byte Locked;
            public Byte CalibEn;
            public Byte StopThr;
        }//end of struct MemberVar

        public MemberVar Member;

        private void InitMetaData()
        {
        }//end of method InitMetaData()

        /// <summary>
        /// The id sent to the base constructor ties this instance to the actuator object type.
        /// Every member starts at zero.
        /// </summary>
        public UObjActuator() : base(UObjType.UOBJ_ACTUATOR_ID)
        {
            InitMetaData();
            Member.Aileron = 0;
            Member.Elevator = 0;
            Member.Rudder = 0;
            Member.Throttle = 0;
            Member.Flap = 0;
            Member.Steer = 0;
            Member.TestCH = 0x0;
            Member.Locked = 0x0;
            Member.CalibEn = 0x0;
            Member.StopThr = 0x0;

        }//end of ctor()

        /// <summary>
        /// These four overrides add nothing and leave member-id lookup and byte conversion to
        /// UObjBase.
        /// </summary>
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

        /// <summary>
        /// Copies every MemberVar field one by one. A field added to the struct also needs a line
        /// here, or it will not be copied.
        /// </summary>
        public override bool SetValue(UObjBase uobj)
        {
            UObjActuator src = uobj as UObjActuator;
            // A null argument or an object of another type returns false and leaves Member as it
            // was.
            if (src == null)
            {

                return false;
            }

            Member.Aileron = src.Member.Aileron;
            Member.Elevator = src.Member.Elevator;
            Member.Rudder = src.Member.Rudder;
            Member.Throttle = src.Member.Throttle;
            Member.Flap = src.Member.Flap;
            Member.Steer = src.Member.Steer;
            Member.TestCH = src.Member.TestCH;
            Member.Locked = src.Member.Locked;
            Member.CalibEn = src.Member.CalibEn;
            Member.StopThr = src.Member.StopThr;

            return true;
        }//end of method SetValue(UObjBase)
    }//end of class UObjActuator
}//end of namespace Component.UObj.FIXEDWING
