using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Component.Survey
{
    /// <summary>
    /// Extra part of a command: the lines flown after it and where they jump to.
    /// </summary>
    [DataContract]
    public class CmdExtra : TaskCmd
    {
        /// <summary>
        /// Marker of the command a break resumes from.
        /// </summary>
        public const int BreakMarker = 1;

        [DataMember]
        public int JumpTo { get; set; }

        [DataMember]
        public int ExtraSpan { get; set; }

        [DataMember]
        public List<TaskCmd> ApendedLine { get; set; }

        public void AppendJumpLine(IEnumerable<TaskCmd> cmds)
        {
            if (ApendedLine == null)
                ApendedLine = new List<TaskCmd>();
            ApendedLine.AddRange(cmds);
        }
    }
}
