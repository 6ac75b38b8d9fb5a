using System.Runtime.Serialization;
using Component.GIS;

namespace Component.Survey
{
    /// <summary>
    /// A leg of a free line: from the node it leaves (Prev) to the one it reaches (End).
    /// </summary>
    [DataContract]
    public class NavPoint
    {
        [DataMember]
        public AbsPos Prev { get; set; }

        [DataMember]
        public AbsPos End { get; set; }
    }
}
