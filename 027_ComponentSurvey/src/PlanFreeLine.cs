/*
 * Carries a plan's list of task commands and its target yaw through data-contract serialization,
 * on top of what PlanContainer holds; the two altitudes lack DataMember, so serializing and
 * reading back loses them.
 */
using System.Collections.Generic;
using Component.GIS;
using Component.UObj;
using Component.UAV;
using System.Runtime.Serialization;
namespace Component.Survey
{
    [DataContract]
    public partial class PlanFreeLine : PlanContainer
    {
        [DataMember]
        public List<TaskCmd> FreePoints { get; set; }
        public float RtlAlt { get; set; }
        List<TaskCmd> startZig;
        private float pid = 2, pig = 1, pdg = 1.5f;
        public float TakeoffAlt { get; set; }
        [DataMember]
        public float TargetAttiYaw { get; set; }
        public double Length()
        {
            return 0;
        }
        public PlanFreeLine(string name) : base(name)
        {
        }
        public void CollectSorties() 
        {
        }
    }
}
