using System;
using System.Runtime.InteropServices;
using Component.Share;

namespace Component.UObj
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// 飞控最新系统信息
    /// </summary>
    /// 
    public class UObjSysInfo : UObjBase
    {
        /// <summary>
        /// MemberVar uses sequential layout with Pack = 1, so the fields sit in declaration order
        /// with no padding, giving a 52-byte record. The twelve one-byte flags are at offsets 0-11
        /// and the five UInt32 at 12-31. Ready is at 32, Failure at 34, VelXDot at 36 and
        /// TkfStartTS at 40, then four 16-bit fields at 44, 46, 48 and 50. Inserting, removing or
        /// retyping a field shifts every later offset, and the layout must still match the flight
        /// controller's record. CPUUsage holds the usage scaled by 1000 and cut to its low 16 bits,
        /// so divide by 1000 to read it. A scaled value of 70000 arrives as 70000 - 65536 = 4464.
        /// </summary>
        public MemberVar Member;

        /// <summary>
        /// NoInlining stops the JIT from folding this call into the constructor, so it always runs
        /// as its own frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitMetaData()
        {
        }

        /// <summary>
        /// Member is left at its default here, so every flag, counter and status reads 0 until a
        /// record is copied in. For LogState, 0 is also the "no record" value, so a fresh object
        /// looks like one that has not started recording.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UObjSysInfo() : base(UObjType.UOBJ_SYSINFO_ID)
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
            /// HIL状态 0:False，1：True
            /// </summary>
            public Byte IsHIL;

            /// <summary>
            /// 是否打开地效 0:False，1：True
            /// </summary>
            public Byte OffGnd;

            /// <summary>
            /// 是否虚拟GPS 0:False，1：True
            /// </summary>
            public Byte FakeGPS;

            /// <summary>
            /// AHRS数据融合算法类型
            /// </summary>
            public Byte AHRSAlg;

            /// <summary>
            /// 飞机最近一次的模式切换成功状态 0:No，1:Yes
            /// </summary>
            public Byte ModeSwitch;

            /// <summary>
            /// 任务号
            /// </summary>
            public Byte MisID;

            /// <summary>
            /// 任务版本号
            /// </summary>
            public Byte MisVer;

            /// <summary>
            /// 是否起飞状态 0:NO,1:YES
            /// </summary>
            public Byte IsFlying;

            /// <summary>
            /// 记录的状态 0:没有记录（补洞记录或者级联记录丢失） or 没有触发记录，1:记录中 , 2:记录结束
            /// </summary>
            public Byte LogState;

            /// <summary>
            /// 位置绝对归零是否完成 0:NO，1:YES
            /// </summary>
            public Byte LandCplt;

            /// <summary>
            /// 飞机坠毁状态 0:NO，1:YES
            /// </summary>
            public Byte Crashed;

            /// <summary>
            /// 遥控器信号状态0:NO，1:Yes
            /// </summary>
            public Byte RCStatus;

            /// <summary>
            /// 遥控数据的时间戳
            /// </summary>
            public UInt32 RCTimeStamp;

            /// <summary>
            /// 飞机飞行时间 单位s
            /// </summary>
            public UInt32 FlightTime;

            /// <summary>
            /// 飞行累计总航程 单位km
            /// </summary>
            public UInt32 TotalVoyage;

            /// <summary>
            /// 飞机心跳报文时间 单位ms
            /// </summary>
            public UInt32 HeartBeat;

            /// <summary>
            /// 传感器使能情况
            /// </summary>
            public UInt32 SensorEn;

            /// <summary>
            /// 传感器就绪状态 1:就绪 0:未就绪
            /// 偏移16.从第0位到31位的bit分别表示：
            /// ahrs ,sim_air,gps1,gps2,rc_in,video1,video2,video3,video4,video5,nav,adc,baro,sfca,di,ctrl,mavlink_in,mavlink_out,map
            ///
            /// </summary>
            public UInt16 Ready;

            /// <summary>
            /// 传感器故障状态 1:正常 0:故障
            /// 偏移16.从展示角度看，会从左到右看到这些数据：
            /// ahrs ,workcenter(pipline),adc,data_ctrl,data_logger(record),data_io,real_view,replay_view,sim_view ,eng_view,fcm_view,gesture_view,sideslip_view
            /// 表示方式的话，设置从第0位到 12维表示上述分别的含义，0，表示异常，1表示正常。
            /// </summary>
            public UInt16 Failure;

            /// <summary>
            /// X轴速度 单位m/s
            /// </summary>
            public Single VelXDot;

            /// <summary>
            /// 触发条件的时间戳
            /// </summary>
            public UInt32 TkfStartTS;

            /// <summary>
            /// 协同触发记录完成时飞行器的高度
            /// </summary>
            public Int16 TkfCpltAlt;

            /// <summary>
            /// 飞机CPU使用率(放大1000倍之后低16位)
            /// </summary>
            public UInt16 CPUUsage;

            /// <summary>
            /// CPU温度
            /// </summary>
            public Int16 CPUTemp;

            /// <summary>
            /// 逻辑电池数量
            /// </summary>
            public UInt16 LogSN;
        };
    }
}
