using System.Runtime.Serialization;
using Component.GIS;

namespace Component.Survey
{
    /// <summary>
    /// 测区边界: the UTM zone of the survey area and its projected middle.
    /// </summary>
    [DataContract]
    public class Boundary
    {
        [DataMember]
        public int MidZone { get; set; }

        [DataMember]
        public AbsPos MiddlePrj { get; set; }
    }
}
