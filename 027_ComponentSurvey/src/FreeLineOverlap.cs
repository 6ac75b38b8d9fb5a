using System.Collections.Generic;
using System.Runtime.Serialization;
using Component.GIS;

namespace Component.Survey
{
    /// <summary>
    /// Where two strips of a free line overlap: the outline's corners (UTM) and, per corner,
    /// whether the side from it lies on a node's width line (rim).
    /// </summary>
    [DataContract]
    public class FreeLineOverlap
    {
        [DataMember]
        public List<UTMPos> Vertex { get; set; } = new List<UTMPos>();

        [DataMember]
        public List<bool> Rim { get; set; } = new List<bool>();
    }
}
