using System;
using System.Runtime.InteropServices;
using Component.Share;

namespace Component.UObj
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// 固件(与硬件相关的)相关信息
    /// </summary>
    /// 
    public class UObjFirmware : UObjBase
    {
        /// <summary>
        /// With Pack = 1 the record is 10 bytes: Type, Vx, Vy and Vz at offsets 0-3, Version at 4
        /// and BuildTim at 6. Default alignment would move BuildTim to offset 8 and grow the struct
        /// to 12 bytes. Pack = 1 is what keeps it the same size and shape as the packed firmware
        /// record. Only the low three bytes of BuildTim hold the YY, MM and DD parts, so the top
        /// byte is not part of the build date.
        /// </summary>
        public MemberVar Member;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitMetaData()
        {
        }

        /// <summary>
        /// Member is not assigned here, so Type, every version part and BuildTim all read 0 until a
        /// record is loaded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UObjFirmware() : base(UObjType.UOBJ_FIRMWARE_ID)
        {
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
            /// 飞行固件类型（NAV_VM_TYPE）
            /// </summary>
            public Byte Type;

            /// <summary>
            /// 版本号的x部分
            /// </summary>
            public Byte Vx;

            /// <summary>
            /// 版本号的y部分
            /// </summary>
            public Byte Vy;

            /// <summary>
            /// 版本号的z部分
            /// </summary>
            public Byte Vz;

            /// <summary>
            /// 版本号 0-7:Vz.[11:8:Patch] [15:12:Vx.8:Minor]
            /// </summary>
            public UInt16 Version;

            /// <summary>
            /// 构建时间戳 YY | MM | DD 低三字节有效
            /// </summary>
            public UInt32 BuildTim;
        };
    }
}
