using System.Runtime.Serialization;
using Component.GIS;

namespace Component.Survey
{
    /// <summary>
    /// 速度指令: cruise speed (m/s), with the shares of it flown in turns and between lines.
    /// </summary>
    [DataContract]
    public class CmdSpeed : TaskCmd
    {
        [DataMember]
        public float Speed { get; set; }

        [DataMember]
        public float RatioTurn { get; set; }

        [DataMember]
        public float RatioMove { get; set; }

        public CmdSpeed(float speed, float ratioTurn, float ratioMove) : base(0, CmdAction.SetSpeed, null)
        {
            Speed = speed;
            RatioTurn = ratioTurn;
            RatioMove = ratioMove;
        }
    }
}
