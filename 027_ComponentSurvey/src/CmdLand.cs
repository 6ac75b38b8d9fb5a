using System.Runtime.Serialization;
using Component.GIS;

namespace Component.Survey
{
    /// <summary>
    /// 返航降落: returns at alt (-99 keeps the default) and lands at pos (null: the home point).
    /// </summary>
    [DataContract]
    public class CmdLand : TaskCmd
    {
        [DataMember]
        public int Zone { get; set; }

        [DataMember]
        public float Alt { get; set; }

        public CmdLand(int zone, AbsPos pos, float alt) : base(0, CmdAction.Land, pos)
        {
            Zone = zone;
            Alt = alt;
        }
    }
}
