using System.Collections.Generic;
using Component.UObj;

namespace PPKSolver
{
    public static class DicFunc
    {
        /// <summary>The aircraft types a base setting can name, by their UAVTYPE value.</summary>
        public static Dictionary<int, string> UavTypeDic { get; } = new Dictionary<int, string>
        {
            { (int)UAVTYPE.MULTIROTOR, "多旋翼" },
            { (int)UAVTYPE.FIXEDWING, "固定翼" },
            { (int)UAVTYPE.HELICOPTER, "直升机" },
            { (int)UAVTYPE.VTOL, "垂直起降" }
        };
    }
}
