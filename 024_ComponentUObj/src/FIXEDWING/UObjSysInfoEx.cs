using System.Runtime.InteropServices;
using Component.UObj.REMOTE_OPERATION;

using MultipleObj = global::Component.MObj.UObj.MultipleObj;
using MultipleObjItemVarialble = global::Component.MObj.UObj.MultipleObjItemVarialble;
using Component.Share;


//SysInfoEx Uobj ---\\
namespace Component.UObj.FIXEDWING
{
    /// <summary>
    /// UID:0x82 Length:5
    /// FlightMode Set:Current flight mode 0: Manual 1: Flight
    ///  FlightStage Set:Current flight stage 0: Pre-Launch 1: Launch 2: Cruise 3: Land
    ///  ClimbState Set:Climb stage mode 0: Wait 1: Adjec Throttle 2: Simple 3: Follow Through
    ///  TkfState Set:Takeoff stage mode 0: Glide Slope 1: Level Wings  2: Nose Level 3: Adjust Throttle 4: Detect Launch
    ///  LandState Set:Landing stage mode 0: Automatic 1: Final Flare
    /// </summary>
    public class UObjSysInfoEx : UObjBase
    {
        /// <summary>
        /// Five one-byte fields sit at offsets 0 to 4. MemberVar's 5 bytes equal the Length set
        /// below, and Pack = 1 shifts nothing here. The codes each field takes are listed in the
        /// field descriptions.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            /// <summary>
            /// FlightMode Set[R/W]:Current flight mode 0: Manual 1: Flight
            /// </summary>
            public byte FlightMode;
            /// <summary>
            ///  FlightStage Set[R/W]:Current flight stage 0: Pre-Launch 1: Launch 2: Cruise 3: Land
            /// </summary>
            public byte FlightStage;
            /// <summary>
            ///  ClimbState Set[R/W]:Climb stage mode 0: Wait 1: Adjec Throttle 2: Simple 3: Follow Through
            /// </summary>
            public byte ClimbState;
            /// <summary>
            ///  TkfState Set[R/W]:Takeoff stage mode 0: Glide Slope 1: Level Wings  2: Nose Level 3: Adjust Throttle 4: Detect Launch
            /// </summary>
            public byte TkfState;
            /// <summary>
            ///  LandState Set[R/W]:Landing stage mode 0: Automatic 1: Final Flare
            /// </summary>
            public byte LandState;
        }
        public MemberVar Member;
        void InitMetaData()
        {
            base.INIT();
            base.UID = 0x82;
            base.NAME = "SysInfoEx";
            base.COMMENTS = "FlightMode Set:Current flight mode 0: Manual 1: Flight" + " " + " FlightStage Set:Current flight stage 0: Pre-Launch 1: Launch 2: Cruise 3: Land" + " " + " ClimbState Set:Climb stage mode 0: Wait 1: Adjec Throttle 2: Simple 3: Follow Through" + " " + " TkfState Set:Takeoff stage mode 0: Glide Slope 1: Level Wings  2: Nose Level 3: Adjust Throttle 4: Detect Launch" + " " + " LandState Set:Landing stage mode 0: Automatic 1: Final Flare";
            // The OffsetOf call that follows names FlightMode, the first field, and so yields 0.
            base.Length = ((ushort)(5));
            //Add Metadata
            base.OFFSET_BYT = ((int)(Marshal.OffsetOf(typeof(MemberVar), "FlightMode")));
            // Kept in declaration order. The names are string literals that must match MemberVar
            // exactly.
            base.AddMetaData(new MultipleObj.VariableInfo(this, "FlightMode"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "FlightStage"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "ClimbState"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "TkfState"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "LandState"));
        }
        public UObjSysInfoEx() : 
                base(typeof(UObjSysInfoEx), typeof(MemberVar))
        {
            this.InitMetaData();
        }
        #region UObjBase特性实现 ---\\

        /// <summary>
        /// Every field here is one byte wide, so GetBytes takes a single byte for the whole member.
        /// Returns false on an unknown memId or a failed read.
        /// </summary>
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            MultipleObjTransferBase transfer = new MultipleObjTransferBase(null);
            MultipleObjItemVarialble item;
            item = base.GetMultipleObjItemVarialble(memId);
            if (item == null)
            {
                return false;
            }

            if ((transfer.GetBytes(newVal, startIndex, item.Dimension, out byte[] value)) == false)
            {
                return false;
            }
            return item.SetValue(value);
        }
        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            MultipleObjTransferBase transfer = new MultipleObjTransferBase(null);
            MultipleObjItemVarialble item;
            item = base.GetMultipleObjItemVarialble(memId);
            if (item == null)
            {
                return 0;
            }
            int dimension = item.Dimension;

            if (dimension <= 0)
            {
                return 0;
            }
            // Returns 0 when fewer than Dimension bytes remain from startIndex, for example
            // startIndex 5 in a 5-byte buffer.
            if ((valBuf.Length - startIndex) < dimension)
            {
                return 0;
            }
            byte[] value;
            if ((item.GetValue(out value)) == false)
            {
                return 0;
            }

            return transfer.SetValue(value, valBuf, startIndex);
        }
        /// <summary>
        /// Reports true for any known memId. The item's own result is dropped.
        /// </summary>
        public override bool SetValue(byte memId, object newVal)
        {
            MultipleObjItemVarialble item;
            item = base.GetMultipleObjItemVarialble(memId);
            if (item == null)
            {
                return false;
            }
            item.SetValue(newVal);

            return true;
        }
        /// <summary>
        /// Returns Dimension and sets valBuf, or returns 0 and leaves valBuf as passed.
        /// </summary>
        public override int GetValue(byte memId, ref object valBuf)
        {
            MultipleObjItemVarialble item;
            item = base.GetMultipleObjItemVarialble(memId);
            if (item == null)
            {
                return 0;
            }
            if (item.GetValue(out object value) == false)
            {
                return 0;
            }

            valBuf = value;

            return item.Dimension;
        }
        /// <summary>
        /// Always true after SetMembersValue returns.
        /// </summary>
        public override bool SetValue(UObjBase uobj)
        {
            base.SetMembersValue(uobj);
            return true;
        }
        #endregion
    }
}
//--- SysInfoEx Uobj /// 
