using System.Linq;
using System.Runtime.Serialization;

namespace Component.Survey
{
    /// <summary>
    /// The planner's view of the settings: task design (TaskSet) and other options (OtherSet).
    /// Members the flat settings already hold read and write those; the rest are kept in the sets.
    /// </summary>
    public partial class PlanSetting
    {
        [DataMember(IsRequired = false)]
        private PlanTaskSet taskSet;

        [DataMember(IsRequired = false)]
        private PlanOtherSet otherSet;

        public PlanTaskSet TaskSet => (PlanTaskSet)(taskSet ?? (taskSet = new PlanTaskSet())).Attach(this);

        public PlanOtherSet OtherSet => (PlanOtherSet)(otherSet ?? (otherSet = new PlanOtherSet())).Attach(this);

        /// <summary>
        /// A copy whose sets are its own; commands, boundary and sorties are shared with this one.
        /// </summary>
        public void Copy(out PlanSetting setting)
        {
            setting = (PlanSetting)MemberwiseClone();
            setting.taskSet = (PlanTaskSet)taskSet?.MemberwiseCopy();
            setting.otherSet = (PlanOtherSet)otherSet?.MemberwiseCopy();
        }
    }

    [DataContract]
    public abstract class PlanSetBase
    {
        /// <summary>
        /// The settings this set belongs to (set on every read, as loading runs no constructor).
        /// </summary>
        protected PlanSetting Owner;

        internal object MemberwiseCopy() => MemberwiseClone();

        /// <summary>
        /// Sets are equal when their own (stored) values are; the forwarded ones are the settings'.
        /// </summary>
        public override bool Equals(object obj) => obj?.GetType() == GetType() &&
            GetType().GetProperties().Where(p => p.IsDefined(typeof(DataMemberAttribute), false)).All(p => Equals(p.GetValue(this), p.GetValue(obj)));

        public override int GetHashCode() => GetType().GetHashCode();

        internal PlanSetBase Attach(PlanSetting owner)
        {
            Owner = owner;
            return this;
        }
    }

    [DataContract]
    public class PlanTaskSet : PlanSetBase
    {
        public int UavIndex { get => Owner.Uav; set => Owner.Uav = value; }
        public int CameraIndex { get => Owner.Camera; set => Owner.Camera = value; }
        public int Scale { get => Owner.Scale; set => Owner.Scale = value; }
        public float Resolution { get => Owner.Resolution; set => Owner.Resolution = value; }
        public float Focus { get => Owner.Focal; set => Owner.Focal = value; }

        /// <summary>
        /// The height the lines are flown at (whole metres).
        /// </summary>
        public double DesignedAlt { get => Owner.Alt; set => Owner.Alt = (int)value; }

        /// <summary>
        /// Forward (航向) and side (旁向) overlap, %.
        /// </summary>
        public double PlanOverlapX { get => Owner.Px; set => Owner.Px = (int)value; }
        public double PlanOverlapY { get => Owner.Qy; set => Owner.Qy = (int)value; }

        public double SlopeExt { get => Owner.SlopedExtLine; set => Owner.SlopedExtLine = value; }
        public int StripeNum { get => Owner.StripeCount; set => Owner.StripeCount = value; }
        public bool IsCornerPt { get => Owner.IsCornerLine; set => Owner.IsCornerLine = value; }
        public bool IsTaskJointed { get => Owner.IsTaskJointed; set => Owner.IsTaskJointed = value; }
        public bool IsTaskSloped { get => Owner.IsTaskSloped; set => Owner.IsTaskSloped = value; }
        public bool IsTieLine { get => Owner.IsTieLine; set => Owner.IsTieLine = value; }
        public bool IsTerrainFollow { get => Owner.IsTerrainFollow; set => Owner.IsTerrainFollow = value; }

        /// <summary>
        /// Sensor length along the track (mm) that the base angle AngleC is taken from.
        /// </summary>
        [DataMember] public double Px { get; set; }
        [DataMember] public double AngleC { get; set; }
        [DataMember] public double MaxAltitude { get; set; }
        [DataMember] public double MinAltitude { get; set; }
        [DataMember] public int VoyageStripe { get; set; }
        [DataMember] public bool UseMaxAlt { get; set; }
        [DataMember] public bool UseResolution { get; set; }
        [DataMember] public bool UseStripeNum { get; set; }
        [DataMember] public bool UseVoyageStripe { get; set; }

        /// <summary>
        /// How the plan holds its aircraft (UavIndex).
        /// </summary>
        [DataMember] public UAVBootType BootType { get; set; }
    }

    [DataContract]
    public class PlanOtherSet : PlanSetBase
    {
        public double GlobalSizeAngle { get => Owner.Angle; set => Owner.Angle = value; }
        public int IncludedAngle { get => Owner.LineIncludedAngle; set => Owner.LineIncludedAngle = value; }
        public float BaseElev { get => Owner.BaseElev; set => Owner.BaseElev = value; }
        public float VoyageMapPrec { get => Owner.VoyageRate; set => Owner.VoyageRate = value; }
        public bool IsSingleTask { get => Owner.IsSingleTask; set => Owner.IsSingleTask = value; }

        /// <summary>
        /// Design ground distance (m) the frame width is taken at; UTM zone the areas are joined in
        /// (0: the zone of their first corner).
        /// </summary>
        [DataMember] public double DesignGsd { get; set; }
        [DataMember] public int ConvertCrsId { get; set; }
        [DataMember] public bool HadCombine { get; set; }
        [DataMember] public string MashupUuid { get; set; }
    }
}
