using System.Collections.Generic;
using System.Linq;
using Component.GIS;
using Component.UObj;
using Component.UAV;
using System.Runtime.Serialization;
namespace Component.Survey
{
    [DataContract]
    public partial class PlanRegion : PlanContainer
    {
        [DataMember]
        public List<Linelatlng> Grid { get; set; }
        /// <summary>
        /// Without DataMember this list is not serialized and is null after deserialization.
        /// </summary>
        public List<Linelatlng> BaseSplitLines { get; set; }
        [DataMember]
        public List<Linelatlng> SplitRegionLines { get; set; }
        [DataMember]
        public List<Linelatlng> SplitTaskLines { get; set; }
        public PlanRegion() : base()
        {
            // Only this constructor sets StartNo; the named one keeps the base value, and
            // deserialization runs neither.
            StartNo = 0;
        }
        public PlanRegion(string name) : base(name)
        {
        }
        /// <summary>
        /// The stripes of the region, taken from its tasks.
        /// </summary>
        public List<PlanStripe> Stripes => Tasks?.OfType<PlanStripe>().ToList();
        public PlanTask Find(AbsPos pos) 
        {
            return null;
        }
        public double Area { get => 0; }
        public bool IsRect { get => true; }
        public double[] HgtData() { return null; }
        public void CollectSorties() 
        {
        }
    }
}
