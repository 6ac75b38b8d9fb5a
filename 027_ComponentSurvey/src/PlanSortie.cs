using System.Runtime.Serialization;

namespace Component.Survey
{
    /// <summary>
    /// 架次: a flight of a plan, with the tasks it flies as (index into Names, kind) pairs.
    /// </summary>
    [DataContract]
    public class PlanSortie
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Kind { get; set; }

        [DataMember]
        public (int, int)[] TaskIndex { get; set; }
    }
}
