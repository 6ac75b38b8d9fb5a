using System.Collections.Generic;
using System.Runtime.Serialization;
using Component.GIS;
using Component.UAV;

namespace Component.Survey
{
    /// <summary>
    /// 定距指令: a command flown once the route has covered TriggerDist metres.
    /// </summary>
    [DataContract]
    public class CmdDist : TaskCmd
    {
        [DataMember]
        public double TriggerDist { get; set; }

        public List<CmdAmend> Amenders { get; } = new List<CmdAmend>();

        /// <summary>
        /// Adds an amendment of size metres at cmd's position and flight altitude, and hands it
        /// out as the command to amend further.
        /// </summary>
        public Property<TaskCmd> AddAmender(TaskCmd cmd, float size, ExtraProperty ep, PlanSetting set)
        {
            var amend = new CmdAmend
            {
                Pos = cmd.Pos == null ? null : new AbsPos(cmd.Pos.Lng, cmd.Pos.Lat, set.Alt),
                ExtSpan = (int)size,
                Type = ep == ExtraProperty.ExtraRealDist ? CmdAmend.AmendType.Ext : CmdAmend.AmendType.Sortie
            };
            Amenders.Add(amend);
            return new Property<TaskCmd>(nameof(AddAmender)) { Value = amend };
        }
    }
}
