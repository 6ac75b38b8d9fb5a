using System.Linq;
using System.Runtime.Serialization;

namespace Component.Survey
{
    /// <summary>
    /// 安全速度 (m/s); 0 sets no limit.
    /// </summary>
    [DataContract]
    public class SafetySpeed
    {
        [DataMember]
        public float Speed { get; set; }

        /// <summary>
        /// True when the area's speed command is faster than the safety speed.
        /// </summary>
        public bool Check(PlanContainer container)
        {
            var spd = container?.Setting?.Cmds?.Value?.OfType<CmdSpeed>().FirstOrDefault();
            return Speed > 0 && spd != null && spd.Speed > Speed;
        }
    }
}
