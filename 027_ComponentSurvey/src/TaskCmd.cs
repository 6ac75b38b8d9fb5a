using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Component.GIS;
using Component.UAV;

namespace Component.Survey
{
    /// <summary>
    /// connnectted with the cmd of a task
    /// </summary>
    [DataContract]
    public partial class TaskCmd
    {
        int sn = 0;
        [DataMember]
        public int Sn
        {
            get { return sn; }
            set { sn = value; }
        }
        CmdAction action;
        [DataMember]
        public CmdAction Action
        {
            get { return action; }
            set { action = value; }
        }

        Dictionary<ExtraProperty, object> prevProperty;

        [DataMember]
        public Dictionary<ExtraProperty, object> PrevProperty
        {
            get { return prevProperty; }
            set { prevProperty = value; }
        }
        Dictionary<ExtraProperty, object> nextProperty;

        [DataMember]
        public Dictionary<ExtraProperty, object> NextProperty
        {
            get { return nextProperty; }
            set { nextProperty = value; }
        }
        AbsPos pos;
        [DataMember]
        public AbsPos Pos
        {
            get { return pos; }
            set { pos = value; }
        }
        /// <summary>
        /// Commands with IsVisible false are hidden copies. TaskLine skips them when summing
        /// distance, choosing terrain sample points, finding the highest altitude and looking up
        /// the visible Start and Stop.
        /// </summary>
        bool isVisible = true;
        [DataMember]
        public bool IsVisible
        {
            get { return isVisible; }
            set { isVisible = value; }
        }
        /// <summary>
        /// TaskLine.AddTaskCmd always replaces the Sn given here. PrevProperty and NextProperty
        /// stay null until assigned.
        /// </summary>
        public TaskCmd(int sn, CmdAction action, AbsPos pos, bool isVisible = true)
        {
            this.sn = sn;
            this.action = action;
            this.pos = pos;
            this.isVisible = isVisible;
        }

        public TaskCmd(AbsPos pos)
        {
            this.pos = pos;
        }

        public TaskCmd()
        {
        }

        [DataMember]
        public float Param1 { get; set; }

        [DataMember]
        public float Param4 { get; set; }

        /// <summary>
        /// Hidden copies do not count as commands to fly.
        /// </summary>
        public bool Invalid => !isVisible;

        public CmdMarker MarkerCmd { get; private set; }

        public CmdExtra ExtraCmd { get; private set; }

        /// <summary>
        /// Amendment of this command's extension; created on first use.
        /// </summary>
        public Property<CmdAmend> ExtOption => extOption ?? (extOption = new Property<CmdAmend>(nameof(ExtOption)) { Value = new CmdAmend() });
        Property<CmdAmend> extOption;

        /// <summary>
        /// Index that stays the same for the same command across regenerations: it is made from
        /// the action, position and first parameter only.
        /// </summary>
        public int StableIndex { get; private set; }

        Dictionary<ExtraProperty, object> holds;

        /// <summary>
        /// The value kept for ep, created on first use. A value kept under another type is
        /// replaced.
        /// </summary>
        public Property<T> Hold<T>(ExtraProperty ep) => Hold<T>(ref holds, ep);

        /// <summary>
        /// The value kept for ep in holds, as Hold keeps it; TaskLine keeps its values the same way.
        /// </summary>
        internal static Property<T> Hold<T>(ref Dictionary<ExtraProperty, object> holds, ExtraProperty ep)
        {
            if (holds == null)
                holds = new Dictionary<ExtraProperty, object>();
            if (!(holds.TryGetValue(ep, out var h) && h is Property<T> p))
                holds[ep] = p = new Property<T>(ep.ToString());
            return p;
        }

        public Property<bool> Hold(ExtraProperty ep) => Hold<bool>(ep);

        /// <summary>
        /// Hands out this command's marker and extra part, creating them when missing.
        /// </summary>
        public void SetExtraProperty(out CmdMarker marker, out CmdExtra extra)
        {
            marker = MarkerCmd ?? (MarkerCmd = new CmdMarker());
            extra = ExtraCmd ?? (ExtraCmd = new CmdExtra());
        }

        public void AddExtraProperty(CmdExtra extra)
        {
            ExtraCmd = extra;
        }

        public void RefreshStableIndex()
        {
            StableIndex = ((int)action * 397) ^ (pos == null ? 0 : pos.Lat.GetHashCode() * 31 ^ pos.Lng.GetHashCode()) ^ Param1.GetHashCode();
        }

        /// <summary>
        /// A copy with its own position; the property tables are copied one level deep.
        /// </summary>
        public object Clone()
        {
            var c = (TaskCmd)MemberwiseClone();
            c.pos = pos == null ? null : new AbsPos(pos.Lng, pos.Lat, pos.Alt) { Tag = pos.Tag };
            c.prevProperty = prevProperty == null ? null : new Dictionary<ExtraProperty, object>(prevProperty);
            c.nextProperty = nextProperty == null ? null : new Dictionary<ExtraProperty, object>(nextProperty);
            c.holds = holds == null ? null : new Dictionary<ExtraProperty, object>(holds);
            return c;
        }
    }
}
