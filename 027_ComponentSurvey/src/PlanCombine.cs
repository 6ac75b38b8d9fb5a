using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Component.Survey
{
    /// <summary>
    /// 组合任务: regions, stripes and free lines flown as one plan.
    /// </summary>
    [DataContract]
    public class PlanCombine : AbsPlan
    {
        [DataMember]
        public List<PlanRegion> Regions { get; set; }

        [DataMember]
        public List<PlanStripe> Stripes { get; set; }

        [DataMember]
        public List<PlanFreeLine> FreeLines { get; set; }

        /// <summary>
        /// Number of the route set in its project, and the names of its tasks in flight order.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string[] GroupIds { get; set; }

        public PlanCombine()
        { }

        public PlanCombine(string name) : base(name)
        { }
    }
}
