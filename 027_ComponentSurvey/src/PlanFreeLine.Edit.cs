using System.Collections.Generic;
using System.Runtime.Serialization;
using Component.GIS;

namespace Component.Survey
{
    /// <summary>
    /// The free line as its editor works on it: the nodes from the first to the end one, the width
    /// line (rim, two UTM points) at each node, the overlaps between neighbouring strips, the width
    /// each node needs, and the legs flown between nodes. Lists missing from a loaded line start
    /// empty.
    /// </summary>
    public partial class PlanFreeLine
    {
        [DataMember]
        public AbsPos FirstNode { get; set; }

        [DataMember]
        public AbsPos EndNode { get; set; }

        [DataMember]
        public List<AbsPos> FreeNodes { get => freeNodes ?? (freeNodes = new List<AbsPos>()); set => freeNodes = value; }
        private List<AbsPos> freeNodes;

        /// <summary> The legs (start and end node); a new line has one, without ends. </summary>
        [DataMember]
        public List<NavPoint> NavPoints { get => navPoints ?? (navPoints = new List<NavPoint> { new NavPoint() }); set => navPoints = value; }
        private List<NavPoint> navPoints;

        [DataMember]
        public List<List<UTMPos>> FreeRims { get => freeRims ?? (freeRims = new List<List<UTMPos>>()); set => freeRims = value; }
        private List<List<UTMPos>> freeRims;

        [DataMember]
        public List<FreeLineOverlap> Overlaps { get => overlaps ?? (overlaps = new List<FreeLineOverlap>()); set => overlaps = value; }
        private List<FreeLineOverlap> overlaps;

        [DataMember]
        public Dictionary<AbsPos, double> NeedWide { get => needWide ?? (needWide = new Dictionary<AbsPos, double>()); set => needWide = value; }
        private Dictionary<AbsPos, double> needWide;

        /// <summary> One text record per added point (position, pitch and hover, see the editor). </summary>
        [DataMember]
        public List<string> Attachs { get => attachs ?? (attachs = new List<string>()); set => attachs = value; }
        private List<string> attachs;

        [DataMember]
        public FreeLineParam Param { get => param ?? (param = new FreeLineParam()); set => param = value; }
        private FreeLineParam param;

        [DataMember]
        public string WorkType { get; set; }

        [DataMember]
        public int CollectorType { get; set; }

        [DataMember]
        public PTaskType PTaskType { get; set; }

        /// <summary> The strips run north-south, so the line advances along UTM X. </summary>
        [DataMember]
        public bool IsNorthSouthDirection { get; set; }

        [DataMember]
        public bool IsIncrement { get; set; }
    }
}
