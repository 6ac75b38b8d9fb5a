using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Component.GIS;

namespace Component.Survey
{
    /// <summary>
    /// connnectted with the cmd of a task
    /// </summary>
    [DataContract]
    public class TaskCmd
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
    }
}
