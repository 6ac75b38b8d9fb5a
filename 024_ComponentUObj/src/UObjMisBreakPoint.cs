using System;
using System.Runtime.InteropServices;
using Component.Share;

namespace Component.UObj
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// 任务中断点
    /// </summary>
    /// 
    public class UObjMisBreakPoint : UObjBase
    {
        /// <summary>
        /// This is a 12-byte packed record with Lat at offset 0, Lng at 4 and TS at 8, matching the
        /// 12 bytes named in the constructor note. Lat and Lng are signed, so positions south or
        /// west keep their negative values. TS counts milliseconds in a UInt32 and wraps to 0 after
        /// 2^32 ms, about 49.7 days. A plain less-than across the wrap puts two breakpoints in the
        /// wrong order.
        /// </summary>
        public MemberVar Member;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitMetaData()
        {
        }


        /// <summary>
        /// Until a breakpoint is copied in, Lat, Lng and TS are all 0, which cannot be told apart
        /// from a real point at 0,0 with timestamp 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UObjMisBreakPoint() : base(UObjType.UOBJ_MISBREAKPOINT_ID)
        {
            //注：第一：       成员变量分布在uobj的前12byte
            //第二： byte[]分布在uobj4开始的12个字节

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
        /// <param name="startIndex">开始返回的距离byte[]的startIndex的起始索引位置(注意：数组的大小，即val的大小由ID号决定，不要越界)</param>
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
            /// 纬度 对应UIasl中的Latitude，转lllit
            /// </summary>
            public int Lat;

            /// <summary>
            /// 经度 对应UIasl中的Longitude，转lllit
            /// </summary>
            public int Lng;

            /// <summary>
            /// 断点时间戳 点数据，单位: msec
            /// </summary>
            public UInt32 TS;
        };
    }
}
