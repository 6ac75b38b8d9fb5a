using System.Runtime.Serialization;
using Component.GIS;

namespace Component.Survey
{
    /// <summary>
    /// 起飞爬升: climbs at pos (null: where the aircraft is) to alt at spd; -99 keeps the default.
    /// </summary>
    [DataContract]
    public class CmdClimb : TaskCmd
    {
        [DataMember]
        public int Zone { get; set; }

        [DataMember]
        public float Alt { get; set; }

        [DataMember]
        public float Speed { get; set; }

        public CmdClimb(int zone, AbsPos pos, float alt, float spd) : base(0, CmdAction.TakeOff, pos)
        {
            Zone = zone;
            Alt = alt;
            Speed = spd;
        }
    }
}
