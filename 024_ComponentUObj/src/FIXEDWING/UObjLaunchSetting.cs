using System.Runtime.InteropServices;
using Component.UObj.REMOTE_OPERATION;

using MultipleObj = global::Component.MObj.UObj.MultipleObj;
using MultipleObjItemVarialble = global::Component.MObj.UObj.MultipleObjItemVarialble;
using Component.Share;


//LaunchSetting Uobj ---\\
namespace Component.UObj.FIXEDWING
{
    /// <summary>
    /// UID:0xa0 Length:25
    /// Lock Set:When enabled, use the stored lock points rather than the current IMU state as the reference in the heading - roll calculations
    ///  LockAil Set:Lock position Aileron - Used as control and damping reference for the attitude loop. 
    ///  LockEle Set:Lock position Elevator - Used as control and damping reference for the attitude loop. 
    ///  LockRud Set:Lock position Rudder - Used as control and damping reference for the attitude loop. 
    ///  RwyIndex Set:The index into a list of runways, If there is only one runway, set this to 0
    ///  Timeout Set:
    ///  TkfPitch Set:The desired pitch and angle of attack to be targeted in the climb segment. 
    ///  TkfAlt Set:The altitude at which to cut-off the climb segment and switch over to the guidance segment.. 
    ///  TkfFlap Set:Not Used
    ///  TkfComp Set:Compensating pitch level bias during the ground roll - useful for aligning the nose wheel
    ///  Rotation Set:The speed at which we should apply a little up-elevator to lift the nose off the ground. 
    ///  MinAccel Set:The minimum vertical acceleration to detect that the plane is successfully leaving the ground.. 
    ///  MinSpd Set:In autothrottle mode, this is the minimum speed which may be targeted. 
    ///  ThrDly Set:Not used. Kept for compatibility
    /// </summary>
    public class UObjLaunchSetting : UObjBase
    {
        /// <summary>
        /// Pack = 1 removes alignment padding, so the declared order and widths fix every byte
        /// offset. TkfCpltDly, a ushort, sits at offset 9 directly after TkfFlap instead of being
        /// aligned to 10, and RotationSpd follows at 11. Reordering or retyping a field shifts
        /// every later offset. LocAil, LocEle and LocRud are sbyte, range -128 to 127.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            /// <summary>
            /// Lock Set[R/W]:When enabled, use the stored lock points rather than the current IMU state as the reference in the heading - roll calculations
            /// </summary>
            public byte LockEn;
            /// <summary>
            ///  LockAil Set[R/W]:Lock position Aileron - Used as control and damping reference for the attitude loop. 
            /// </summary>
            public sbyte LocAil;
            /// <summary>
            ///  LockEle Set[R/W]:Lock position Elevator - Used as control and damping reference for the attitude loop. 
            /// </summary>
            public sbyte LocEle;
            /// <summary>
            ///  LockRud Set[R/W]:Lock position Rudder - Used as control and damping reference for the attitude loop. 
            /// </summary>
            public sbyte LocRud;
            /// <summary>
            ///  RwyIndex Set[R/W]:The index into a list of runways, If there is only one runway, set this to 0
            /// </summary>
            public byte RwyIndx;
            /// <summary>
            ///  Timeout Set[R/W]:
            /// </summary>
            public byte Timeout;
            /// <summary>
            ///  TkfPitch Set[R/W]:The desired pitch and angle of attack to be targeted in the climb segment. 
            /// </summary>
            public byte TkfPitch;
            /// <summary>
            ///  TkfAlt Set[R/W]:The altitude at which to cut-off the climb segment and switch over to the guidance segment.. 
            /// </summary>
            public byte TkfAlt;
            /// <summary>
            ///  TkfFlap Set[R/W]:Not Used
            /// </summary>
            public byte TkfFlap;
            /// <summary>
            ///  TkfComp Set[R/W]:Compensating pitch level bias during the ground roll - useful for aligning the nose wheel
            /// </summary>
            public ushort TkfCpltDly;
            /// <summary>
            ///  Rotation Set[R/W]:The speed at which we should apply a little up-elevator to lift the nose off the ground. 
            /// </summary>
            public byte RotationSpd;
            /// <summary>
            ///  MinAccel Set[R/W]:The minimum vertical acceleration to detect that the plane is successfully leaving the ground.. 
            /// </summary>
            public byte MinAccel;
            /// <summary>
            ///  MinSpd Set[R/W]:In autothrottle mode, this is the minimum speed which may be targeted. 
            /// </summary>
            public byte MinSpd;
            /// <summary>
            ///  ThrDly Set[R/W]:Not used. Kept for compatibility
            /// </summary>
            public byte ThrDly;
        }
        /// <summary>
        /// Member is held by value, so reading it into a local yields a copy, and changes to that
        /// copy leave this object's values as they were.
        /// </summary>
        public MemberVar Member;
        /// <summary>
        /// Sets the identity, name, description text and Length, then adds one metadata entry per
        /// MemberVar field. It is called from the constructor, after the base has been given this
        /// class and the MemberVar type.
        /// </summary>
        void InitMetaData()
        {
            base.INIT();
            base.UID = 0xa0;
            base.NAME = "LaunchSetting";
            base.COMMENTS = "Lock Set:When enabled, use the stored lock points rather than the current IMU state as the reference in the heading - roll calculations" + " " + " LockAil Set:Lock position Aileron - Used as control and damping reference for the attitude loop. " + " " + " LockEle Set:Lock position Elevator - Used as control and damping reference for the attitude loop. " + " " + " LockRud Set:Lock position Rudder - Used as control and damping reference for the attitude loop. " + " " + " RwyIndex Set:The index into a list of runways, If there is only one runway, set this to 0" + " " + " Timeout Set:" + " " + " TkfPitch Set:The desired pitch and angle of attack to be targeted in the climb segment. " + " " + " TkfAlt Set:The altitude at which to cut-off the climb segment and switch over to the guidance segment.. " + " " + " TkfFlap Set:Not Used" + " " + " TkfComp Set:Compensating pitch level bias during the ground roll - useful for aligning the nose wheel" + " " + " Rotation Set:The speed at which we should apply a little up-elevator to lift the nose off the ground. " + " " + " MinAccel Set:The minimum vertical acceleration to detect that the plane is successfully leaving the ground.. " + " " + " MinSpd Set:In autothrottle mode, this is the minimum speed which may be targeted. " + " " + " ThrDly Set:Not used. Kept for compatibility";
            // Length is a literal and is not derived from MemberVar. The Marshal.OffsetOf call
            // just below names RotationSpd as a string. It yields 11 with this layout and throws
            // ArgumentException if no field of that name exists.
            base.Length = ((ushort)(25));
            //Add Metadata
            base.OFFSET_BYT = ((int)(Marshal.OffsetOf(typeof(MemberVar), "RotationSpd")));
            // Entries follow the MemberVar field order. The names are string literals the compiler
            // does not check, so a field rename has to be repeated here by hand.
            base.AddMetaData(new MultipleObj.VariableInfo(this, "LockEn"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "LocAil"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "LocEle"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "LocRud"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "RwyIndx"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "Timeout"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "TkfPitch"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "TkfAlt"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "TkfFlap"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "TkfCpltDly"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "RotationSpd"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "MinAccel"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "MinSpd"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "ThrDly"));
        }
        public UObjLaunchSetting() : 
                base(typeof(UObjLaunchSetting), typeof(MemberVar))
        {
            this.InitMetaData();
        }
        #region UObjBase特性实现 ---\\

        /// <summary>
        /// Reads the target field's Dimension bytes at startIndex and passes them to the item.
        /// Returns false for an unknown memId or when GetBytes fails, and otherwise
        /// returns the item's own result.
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
        /// <summary>
        /// Every early exit returns 0 and leaves valBuf untouched. Otherwise the count reported by
        /// transfer.SetValue is returned.
        /// </summary>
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
            // The bytes remaining from startIndex must cover Dimension. With valBuf.Length 10,
            // startIndex 8 and Dimension 4, only 2 remain and 0 is returned. A startIndex past the
            // end gives a negative remainder and also returns 0, while a null valBuf throws here.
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
        /// A true result means only that memId resolved to an item. What item.SetValue does with
        /// newVal is not reported back.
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
        /// On success valBuf receives the value and the item's Dimension is returned. On failure
        /// valBuf keeps what the caller passed and 0 is returned.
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
        /// Always true once SetMembersValue returns. Exceptions from it are not caught.
        /// </summary>
        public override bool SetValue(UObjBase uobj)
        {
            base.SetMembersValue(uobj);
            return true;
        }
        #endregion
    }
}
//--- LaunchSetting Uobj /// 
