/*
 * Keeps stick sensitivity settings in a UObjBase subclass tagged with the stab-setting type id,
 * with four float values in the packed Member struct. Each override forwards its call to UObjBase
 * with the same arguments and passes back the base's result unchanged.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;

namespace Component.UObj.COPTER
{
    public class UObjStabSetting : UObjBase
    {
        // 先頭のuint版Verは不要
        [StructLayout(LayoutKind.Sequential, Pack =1)]
        public struct MemberVar
        {
            public float Roll;	    // Rollスティック感度 [dps]
            public float Pitch;	    // Pitchスティック感度 [dps]
            public float Yaw;	    // Yawスティック感度 [dps]
            public float AcroYaw;   // AcroYawスティック感度 [dps]
        } // MemberVar

        /// <summary>
        /// Four 4-byte floats give a 16-byte struct with no padding: Roll at offset 0, Pitch at 4,
        /// Yaw at 8 and AcroYaw at 12.
        /// </summary>
        public MemberVar Member;

        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitMetaData()
        {
        } // InitMetadata

        /// <summary>
        /// A new instance starts with all four sensitivities at 0.0 until values are set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UObjStabSetting() : base(UObjType.UOBJ_COPTER_STABSETTING_ID)
        {
        } // UObjStabSetting constructor

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            return base.SetValue(memId, newVal, startIndex);
        } // SetValue

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            return base.GetValue(memId, valBuf, startIndex);
        } // GetValue

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(byte memId, object newVal)
        {
            return base.SetValue(memId, newVal);
        } // SetValue

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetValue(byte memId, ref object valBuf)
        {
            return base.GetValue(memId, ref valBuf);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(UObjBase uobj)
        {
            return base.SetValue(uobj);
        } // SetValue
    }
}
