using System;
using System.Runtime.InteropServices;
using Component.Share;

namespace Component.UObj
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// 当前圆形围栏的数据
    /// </summary>
    /// 
    public class UObjCirclefence : UObjBase
    {
        /// <summary>
        /// The packed record is 14 bytes: Lat at 0, Lng at 4, Alt at 8, Radius at 10, Inverted at
        /// 12 and Enabled at 13. Without Pack = 1, the two int fields would round the struct up to
        /// 16 bytes. Alt and Radius are unsigned 16-bit values, so neither can be negative and both
        /// top out at 65535 in their units.
        /// </summary>
        public MemberVar Member;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitMetaData()
        {
        }

        /// <summary>
        /// Member is reset explicitly, so a new fence starts with Enabled and Inverted at 0 and a
        /// zero radius at 0,0 until data arrives. instId is kept in InstId to tell fence objects
        /// apart, and two objects given the same id cannot be separated by that field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UObjCirclefence(UInt16 instId) : base(UObjType.UOBJ_CIRCLEFENCE_ID)
        {
            //初始化元数据
            InitMetaData();

            //初始化成员变量数据
            Member = new MemberVar();

            //实例ID
            InstId = instId;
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
            /// 纬度 对应CircleFence.center_pos.Latitude，lllit
            /// </summary>
            public int Lat;

            /// <summary>
            /// 经度 对应CircleFence.center_pos.Longitude，lllit
            /// </summary>
            public int Lng;

            /// <summary>
            /// 海拔 海拔高度
            /// </summary>
            public UInt16 Alt;

            /// <summary>
            /// 围栏半径
            /// </summary>
            public UInt16 Radius;

            /// <summary>
            /// 围栏倒置区
            /// </summary>
            public Byte Inverted;

            /// <summary>
            /// 围栏是否生效
            /// </summary>
            public Byte Enabled;
        };
    }
}
