using System;
using System.Runtime.Serialization;
using Component.UObj;

namespace Component.Survey
{
    /// <summary>
    /// What the planner's UAV selector reads and sets: the airframe and aircraft the plan is made
    /// for, the kind of work with its oblique-photo options, the battery mode, and for whom the
    /// plan was saved.
    /// </summary>
    public partial class PlanSetting
    {
        /// <summary>
        /// The airframe (UavType) by name, as the planner's UAV table holds it in its Type column.
        /// </summary>
        public string UavMode { get => UavType.ToString(); set => _mUavType = (int)(UAVTYPE)Enum.Parse(typeof(UAVTYPE), value); }

        /// <summary>
        /// The aircraft (Uav) as text, as SetDefault takes it; text that is no number leaves it.
        /// </summary>
        public string DefUavId { get => Uav.ToString(); set { if (int.TryParse(value, out var id)) Uav = id; } }

        [DataMember] public WorkType ProcessType { get; set; }

        /// <summary>
        /// Oblique photos: the gap is set by 1 ground resolution, 2 line resolution or 3 ground
        /// cover width; the resolutions straight down and to the side; the redundancy (%).
        /// </summary>
        [DataMember] public int ObliqueGapMode { get; set; }
        [DataMember] public double VerticalGsd { get; set; }
        [DataMember] public double SideGsd { get; set; }
        [DataMember] public int RedundancyRate { get; set; }
        [DataMember] public double GimbalPitchAngle { get; set; }
        [DataMember] public bool Datum { get; set; }
        [DataMember] public PICType Type { get; set; }

        /// <summary>
        /// 2: the aircraft's battery is switched by a power-switch command.
        /// </summary>
        [DataMember] public int BatteryMode { get; set; }

        public bool IsEdit { get; set; }

        /// <summary>
        /// The work these settings belong to (empty: none), and the user, host and job they were
        /// saved for.
        /// </summary>
        [DataMember] public Guid OwnerWorkId { get; set; }
        [DataMember] public string ClientId { get; set; }
        [DataMember] public string HostId { get; set; }
        [DataMember] public string RequireId { get; set; }

        /// <summary>
        /// Writes the open project, which holds these settings, to its file.
        /// </summary>
        public void Save() => PrjItem.UpdateFile(PrjAdmin.CurItem);
    }

    /// <summary>
    /// The kind of work a plan is for (Mapping when not set).
    /// </summary>
    public enum WorkType
    {
        Mapping,
        Oblique,
        FreeLine
    }

    /// <summary>
    /// The kind of pictures taken.
    /// </summary>
    public enum PICType
    {
        PGR
    }

    /// <summary>
    /// How a plan holds its aircraft: Fixed, only its own; Unset (0), any of its airframe.
    /// </summary>
    public enum UAVBootType
    {
        Unset = 0,
        Fixed = 1
    }
}
