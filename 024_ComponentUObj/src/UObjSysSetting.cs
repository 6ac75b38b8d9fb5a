using System;
using System.Runtime.InteropServices;
using Component.Share;

namespace Component.UObj
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// 系统设定
    /// </summary>
    /// 
    public class UObjSysSetting : UObjBase
    {
        /// <summary>
        /// There are eight one-byte fields, so each member's byte offset equals its position:
        /// TlmMode 0, TlmPeriod 1, USBType 2, IAP 3, MisClr 4, SnapDly 5, SnapPolar 6 and DevID 7.
        /// Pack = 1 changes nothing while every field is a byte, but it keeps the offsets fixed if
        /// a wider field is placed among them. Every value is a raw byte, and nothing here limits a
        /// switch setting to 0 or 1. DevID is the aircraft's id on the telemetry link, so two
        /// aircraft sharing one value cannot be told apart.
        /// </summary>
        public MemberVar Member;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitMetaData()
        {
        }

        /// <summary>
        /// Member keeps its default value, so every setting, including DevID, reads 0 until a
        /// record is copied in.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UObjSysSetting() : base(UObjType.UOBJ_SYSSETTING_ID)
        {
            //注：第一：       成员变量分布在uobj的前8byte
            //第二： byte[]分布在uobj4开始的8个字节

            //初始化元数据
            InitMetaData();
        }

        /// <summary>
        /// 通过搜索ID号，设置结构体的数据，必须保证ID号的正确性
        /// </summary>
        /// <param name="memId">ID号</param>
        /// <param name="newVal">要插入的值</param>
        /// <param name="startIndex">从要赋值的byte[]的起始索引位置(注意：数组的大小，即val的大小由ID号决定)</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            return base.SetValue(memId, newVal, startIndex);
        }

        /// <summary>
        /// 通过搜索ID号，得到结构体的数据,必须保证ID号的正确性
        /// </summary>
        /// <param name="memId">ID号</param>
        /// <param name="valBuf">用于将数据返回的byte[]数组</param>
        /// <param name="startIndex">开始返回的距离byte[]的起始索引位置(注意：数组的大小，即val的大小由ID号决定，不要越界)</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            return base.GetValue(memId, valBuf, startIndex);
        }
 
        /// <summary>
        /// 通过搜索ID号，设置对象的数据,必须保证ID号的正确性
        /// </summary>
        /// <param name="memId">ID号</param>
        /// <param name="newVal">要设置的值(必须与memId所要求的类型一致，否则会返回false)</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(byte memId, object newVal)
        {
            return base.SetValue(memId, newVal);
        }

        /// <summary>
        /// 通过搜索ID号，得到对象的数据,必须保证ID号的正确性
        /// </summary>
        /// <param name="memId">ID号</param>
        /// <param name="valBuf">用于将数据返回的对象</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetValue(byte memId, ref object valBuf)
        {
            return base.GetValue(memId, ref valBuf);
        }

        /// <summary>
        /// [BaseImplement]结构体的复制
        /// </summary>
        /// <param name="uobj"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool SetValue(UObjBase uobj)
        {
            return base.SetValue(uobj);
        }

        /// <summary>
        /// 成员数据结构 : 
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            /// <summary>
            /// 数传模式
            /// </summary>
            public Byte TlmMode;

            /// <summary>
            /// 数传上传周期
            /// </summary>
            public Byte TlmPeriod;

            /// <summary>
            /// USB类型  USB_HOST与USB_DEVICE切换
            /// </summary>
            public Byte USBType;

            /// <summary>
            /// iPad蓝牙遥控器开关
            /// </summary>
            public Byte IAP;

            /// <summary>
            /// 	MIS_COMMAND Content
            /// </summary>
            public Byte MisClr;

            /// <summary>
            /// 人工投放触发延时开启状态
            /// </summary>
            public Byte SnapDly;

            /// <summary>
            /// 人工投放触发极性选择
            /// </summary>
            public Byte SnapPolar;

            /// <summary>
            /// MAVLINK_CMD_REQUEST(与数传通信中识别飞机的唯一ID号)
            /// </summary>
            public Byte DevID;
        };
    }
}
