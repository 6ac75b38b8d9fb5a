using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Component.Survey
{
    /// <summary>
    /// A free-line point: its values by name ("Alt", "Hover"), the strip width there (m) and the
    /// collector type (5: no width).
    /// </summary>
    public partial class TaskCmd
    {
        [DataMember]
        public Dictionary<string, object> Dom { get => dom ?? (dom = new Dictionary<string, object>()); set => dom = value; }
        private Dictionary<string, object> dom;

        [DataMember]
        public double Width { get; set; }

        [DataMember]
        public int CollectorType { get; set; }
    }
}
