using System.Runtime.Serialization;

namespace Component.Survey
{
    /// <summary>
    /// 航线指令
    /// </summary>
    public enum CmdAction
    {
        /// <summary>
        /// Numbers are explicit, so adding a command never shifts existing ones.
        /// </summary>
        WayPoint = 0,

        WayPoint3D = 1,

        SnapStart = 2,

        SnapStop = 3,

        TakeOff = 4,

        Land = 5,

        LoiterUp = 6,

        LoiterDown = 7,

        TransToMc = 8,

        TransToFw = 9,

        CamerCtrl = 10,

        CirclePoint = 11,

        Start = 12,         //航线起点

        Stop = 13,          //航线终点

        Transit = 14,       //过渡点

        AddAction = 15,     //加塞动作

        OpenSignal = 16,

        OpenTransmit = 17,

        OpenCamera = 18,

        CloseSignal = 19,

        MoveWayPoint = 20,

        Stay = 21,

        SetHeight = 22,

        SetSpeed = 23,

        Conversion = 24,    //转换

        Nav_Return_To_Launch = 25,

        Photo = 26,

        Jump = 27,

        ConditionYaw = 28,  //偏航
    }

    /// <summary>
    /// 受限原因
    /// </summary>
    [DataContractAttribute]
    public enum UnSafetyType
    {
        /// <summary>
        /// Zero is the default value, so an unset reason reads as None.
        /// </summary>
        None = 0,

        BaseElev = 1,       //高于机型限制

        Alt = 2,            //高于限高

        Voyage = 3,         //超过续航

        SprayingSurveyMistake = 4,  //喷洒作业设置有误

        SlowEnough = 5,     //速度超过安全速度

        ShortLine = 6,      //航线过短

        LongLine = 7,       //航线过长

        AutoLanding = 8,    //返航高度过低
    }

    /// <summary>
    /// 额外属性
    /// </summary>
    public enum ExtraProperty
    {
        FastWp = 0,    //快速到达航点

        Slowdown = 1,   //缓转

        RecoverySpd = 2,    //恢复速度

        Hover = 3,      //悬停

        WaitClimb = 4,  //爬升

        RegionType = 5, //航区类型

        CamerStop = 6,  //拍照停留

        CamerDis = 7,   //拍照间距

        ExtraRealDist = 8,  //实际外延距离
    }

    /// <summary>
    /// 飞机最后落点
    /// </summary>
    public enum StartPos
    {
        /// <summary>
        /// Values are implicit: A to D take 0 to 3, so reordering changes their numbers.
        /// </summary>
        A,      //就地起降
        B,      //降至最低位臵下臵起降点
        C,      //降至最低位臵任意点下臵
        D,      //原起飞点下降至低位臵远离安全距离，返回原航点降落
        Edit,           //自定义坐标
        ptStartPos,
        ptCtrlStartPos,
    }

    /// <summary>
    /// 播撒类型
    /// </summary>
    public enum StartType
    {
        None = 0,
        Fertilizing = 1,    //施肥
        Seeding = 2,        //播种
    }

    /// <summary>
    /// Spacing kept at line ends (m); Combined holds the Turn bits.
    /// </summary>
    [System.Flags]
    public enum SpaceBase
    {
        Turn = 1,
        Combined = 3,
    }
}
