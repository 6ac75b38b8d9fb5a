using System.Runtime.Serialization;
using Component.GIS;

namespace Component.Survey
{
    /// <summary>
    /// 偏航指令: turns to Param1 degrees, taken from north when IsAbs, else from the current yaw.
    /// </summary>
    [DataContract]
    public class CmdConditionYaw : TaskCmd
    {
        [DataMember]
        public bool IsAbs { get; set; }

        public CmdConditionYaw(float yaw, bool isAbs) : base(0, CmdAction.ConditionYaw, null)
        {
            Param1 = yaw;
            IsAbs = isAbs;
        }
    }
}
