/*
 * Defines five settings objects that share one pattern: each derives from UObjBase, passes its own
 * UObjType id to the base constructor, and keeps its data in a public Member field whose struct is
 * laid out sequentially with one-byte packing. Every SetValue and GetValue override forwards its
 * arguments unchanged to UObjBase. So reading or writing a member by id, through a byte buffer or
 * as an object, and updating from another UObjBase all follow the base class's rules. InitMetaData
 * runs from each constructor after the base constructor has finished, and its body is empty in
 * every class.
 */
using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace Component.UObj.VTOL
{
    //mcstab_setting
    /// <summary>
    /// PhoenixMC姿态控制器设置.
    /// </summary>
    public class UObjMCStabSetting : UObjBase
    {
        /// <summary>
        /// Sequential layout with Pack = 1 keeps fields in declaration order with no padding, so
        /// four Singles take exactly 16 bytes. Adding, removing or reordering a field shifts the
        /// offset of every field after it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public Single Roll;
            public Single Pitch;
            public Single Yaw;
            public Single AcroYaw;

        }
        /// <summary>
        /// Member is a field of struct type, so Member.Roll = x writes into this object in place.
        /// Copying Member into a local and editing the copy leaves this object unchanged.
        /// </summary>
        public MemberVar Member;

        /// <summary>
        /// The base constructor receives UOBJ_VTOL_MCSTABSETTING_ID and completes before
        /// InitMetaData runs, so any per-class setup added there can rely on the base state already
        /// existing.
        /// </summary>
        public UObjMCStabSetting() : base(UObjType.UOBJ_VTOL_MCSTABSETTING_ID)
        {
            InitMetaData();
        }

        private void InitMetaData()
        {
        }

        // 从从缓冲区里设置一个成员的值
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            // Forwards unchanged, so the return value and what happens for an unknown memId or a
            // buffer too short from startIndex are decided entirely by UObjBase.
            return base.SetValue(memId, newVal, startIndex);
        }

        // 从对象里获取一个成员的值到缓冲区
        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            return base.GetValue(memId, valBuf, startIndex);
        }

        //设置某个成员的值.
        public override bool SetValue(byte memId, object newVal)
        {
            return base.SetValue(memId, newVal);
        }

        //获取某个成员值的副本.
        public override int GetValue(byte memId, ref object valBuf)
        {
            return base.GetValue(memId, ref valBuf);
        }

        // 更新对象
        public override bool SetValue(UObjBase uobj)
        {
            // Whole-object update is left to UObjBase, including what happens when uobj is of a
            // different settings type.
            return base.SetValue(uobj);
        }
    }

    //mcatti_limit
    /// <summary>
    /// PhoenixMC姿态限制器设置.
    /// </summary>
    public class UObjMCAttiLimit : UObjBase
    {
        /// <summary>
        /// Packed to 8 bytes: Pitch at offset 0, Roll at 1, then RollRate, PitchRate and YawRate at
        /// 2, 4 and 6. Pitch comes before Roll here, the reverse of the order in UObjMCStabSetting.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public Byte Pitch;
            public Byte Roll;
            public UInt16 RollRate;
            public UInt16 PitchRate;
            public UInt16 YawRate;

        }
        public MemberVar Member;

        public UObjMCAttiLimit() : base(UObjType.UOBJ_VTOL_MCATTILIMIT_ID)
        {
            InitMetaData();
        }

        private void InitMetaData()
        {
        }

        // 从从缓冲区里设置一个成员的值
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            return base.SetValue(memId, newVal, startIndex);
        }

        // 从对象里获取一个成员的值到缓冲区
        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            return base.GetValue(memId, valBuf, startIndex);
        }

        //设置某个成员的值.
        public override bool SetValue(byte memId, object newVal)
        {
            return base.SetValue(memId, newVal);
        }

        //获取某个成员值的副本.
        public override int GetValue(byte memId, ref object valBuf)
        {
            return base.GetValue(memId, ref valBuf);
        }

        // 更新对象
        public override bool SetValue(UObjBase uobj)
        {
            // Forwards unchanged, so copying from another object behaves exactly as UObjBase
            // defines.
            return base.SetValue(uobj);
        }
    }

    //posctrl_setting
    /// <summary>
    /// PhoenixMC位置控制设置.
    /// </summary>
    public class UObjPosCtrlSetting : UObjBase
    {
        /// <summary>
        /// Packed to 10 bytes: VP at offset 0, HP at 4 and JerkLim at 8. With default packing the
        /// four-byte alignment of Single would pad the struct to 12 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public Single VP;
            public Single HP;
            public UInt16 JerkLim;

        }
        public MemberVar Member;

        public UObjPosCtrlSetting() : base(UObjType.UOBJ_VTOL_POSCTRLSETTING_ID)
        {
            InitMetaData();
        }

        private void InitMetaData()
        {
        }

        // 从从缓冲区里设置一个成员的值
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            return base.SetValue(memId, newVal, startIndex);
        }

        // 从对象里获取一个成员的值到缓冲区
        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            return base.GetValue(memId, valBuf, startIndex);
        }

        //设置某个成员的值.
        public override bool SetValue(byte memId, object newVal)
        {
            return base.SetValue(memId, newVal);
        }

        //获取某个成员值的副本.
        public override int GetValue(byte memId, ref object valBuf)
        {
            return base.GetValue(memId, ref valBuf);
        }

        // 更新对象
        public override bool SetValue(UObjBase uobj)
        {
            return base.SetValue(uobj);
        }
    }

    //loiter_setting
    /// <summary>
    /// PhoenixMC悬停设置.
    /// </summary>
    public class UObjLoiterSetting : UObjBase
    {
        /// <summary>
        /// Packed to 9 bytes, with BrkRatio a single byte at offset 8; default packing would round
        /// the struct up to 10. VelXY and VelZ are signed, while AccXY and AccZ are unsigned.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public Int16 VelXY;
            public Int16 VelZ;
            public UInt16 AccXY;
            public UInt16 AccZ;
            public Byte BrkRatio;

        }
        public MemberVar Member;

        public UObjLoiterSetting() : base(UObjType.UOBJ_VTOL_LOITERSETTING_ID)
        {
            InitMetaData();
        }

        private void InitMetaData()
        {
        }

        // 从从缓冲区里设置一个成员的值
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            return base.SetValue(memId, newVal, startIndex);
        }

        // 从对象里获取一个成员的值到缓冲区
        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            return base.GetValue(memId, valBuf, startIndex);
        }

        //设置某个成员的值.
        public override bool SetValue(byte memId, object newVal)
        {
            return base.SetValue(memId, newVal);
        }

        //获取某个成员值的副本.
        public override int GetValue(byte memId, ref object valBuf)
        {
            return base.GetValue(memId, ref valBuf);
        }

        // 更新对象
        public override bool SetValue(UObjBase uobj)
        {
            return base.SetValue(uobj);
        }
    }

    //rtl_setting
    /// <summary>
    /// PhoenixMC返航设置.
    /// </summary>
    public class UObjRTLSetting : UObjBase
    {
        /// <summary>
        /// Packed to 6 bytes. VelXY is signed, but Alt and AltFinal are UInt16, so they range from
        /// 0 to 65535 and cannot hold negative values.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public Int16 VelXY;
            public UInt16 Alt;
            public UInt16 AltFinal;

        }
        public MemberVar Member;

        public UObjRTLSetting() : base(UObjType.UOBJ_VTOL_RTLSETTING_ID)
        {
            // InitMetaData is the only step after the base constructor and does nothing in this
            // class.
            InitMetaData();
        }

        private void InitMetaData()
        {
        }

        // 从从缓冲区里设置一个成员的值
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            return base.SetValue(memId, newVal, startIndex);
        }

        // 从对象里获取一个成员的值到缓冲区
        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            return base.GetValue(memId, valBuf, startIndex);
        }

        //设置某个成员的值.
        public override bool SetValue(byte memId, object newVal)
        {
            return base.SetValue(memId, newVal);
        }

        //获取某个成员值的副本.
        public override int GetValue(byte memId, ref object valBuf)
        {
            return base.GetValue(memId, ref valBuf);
        }

        // 更新对象
        public override bool SetValue(UObjBase uobj)
        {
            // Forwards unchanged, so any type check on uobj and the copy itself are done by
            // UObjBase.
            return base.SetValue(uobj);
        }
    }
}
