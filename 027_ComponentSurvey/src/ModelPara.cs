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
    }
}
