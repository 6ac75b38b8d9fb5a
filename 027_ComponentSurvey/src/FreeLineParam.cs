using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Component.Survey
{
    /// <summary>
    /// Work settings of a free line: the dialogs it shows (key 4: aircraft, camera and yaw), the
    /// cameras of each aircraft, the kind of work, the strip interval (m) and the planned width
    /// (nodes).
    /// </summary>
    [DataContract]
    public class FreeLineParam
    {
        [DataMember]
        public Dictionary<int, string> MDiolog { get => mDiolog ?? (mDiolog = new Dictionary<int, string>()); set => mDiolog = value; }
        private Dictionary<int, string> mDiolog;

        [DataMember]
        public Dictionary<string, List<string>> MChannel { get => mChannel ?? (mChannel = new Dictionary<string, List<string>>()); set => mChannel = value; }
        private Dictionary<string, List<string>> mChannel;

        [DataMember]
        public string WorkType { get; set; }

        [DataMember]
        public double Interval { get; set; }

        [DataMember]
        public int PlanWidth { get; set; }
    }
}
