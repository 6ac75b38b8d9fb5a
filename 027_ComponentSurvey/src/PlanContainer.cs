/*
 * Holds a serializable plan of tasks with optional node positions and settings, and derives its
 * zone and center from the settings' boundary. IsCombine copies node positions onto tasks by
 * index, then reports the first task flagged as a combine result.
 */
using Component.GIS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Component.Survey
{
    [DataContract]
    public partial class PlanContainer : PlanTask
    {
        [DataMember]
        public override string Name { get; set; }

        [DataMember]
        public DateTime CreateTime { get; set; }

        [DataMember]
        public PlanSetting Setting { get; set; }

        [DataMember]
        public List<PlanTask> Tasks;

        [DataMember]
        public List<AbsPos> Nodes { get; set; }

        /// <summary>
        /// This and the properties below carry no DataMember attribute, so serialization does not
        /// save them.
        /// </summary>
        public string ErrorMsg { get; set; }

        public PlanSetting Settings => Setting;

        /// <summary>
        /// The project this area belongs to; set by PrjItem.Init.
        /// </summary>
        public PrjItem Task { get; set; }

        public int StartNo { get; set; }

        public bool ShowTask { get; set; } = true;

        /// <summary>
        /// 查找控制点
        /// </summary>
        /// <param name="name">控制点名称</param>
        /// <returns>有效的控制点，若找不到返回null</returns>
        public PlanTask Find(string name)
        {
            // Returns the first exact name match, or null when Tasks is null or nothing matches.
            return Tasks?.Find(t => t.Name == name);
        }

        /// <summary>
        /// Built with a name and an empty Tasks list and null Nodes, so IsNullOrEmpty(Empty)
        /// returns true.
        /// </summary>
        public static PlanContainer Empty = new PlanContainer("Empty Project");
        public static bool IsNullOrEmpty(PlanContainer r)
        {
            // Tasks null with Nodes set, or empty Tasks with Nodes set, counts as not empty.
            return (r == null || (r.Nodes == null && r.Tasks == null) || (r.Tasks != null && r.Tasks.Count == 0 && r.Nodes == null));
        }

        /// <summary>
        /// Yields 0 when Setting or Boundary is missing.
        /// </summary>
        public int BaseZone { get { return Setting?.Boundary?.MidZone ?? 0; } }

        public AbsPos Center { get { return Setting?.Boundary?.MiddlePrj ?? TaskList.GetCenter(Tasks); } }

        public PlanContainer()
        { }
        /// <summary>
        /// Only this constructor creates Tasks; the parameterless one leaves it null.
        /// </summary>
        public PlanContainer(string name)
        {
            Name = name;
            Tasks = new List<PlanTask>();
        }

        public static bool IsCombine(PlanContainer c, out string taskName)
        {
            taskName = null;
            // Positions are copied only when counts match, e.g. 3 tasks and 3 nodes; otherwise the
            // tasks are left untouched.
            if (c.Nodes != null && c.Tasks != null && c.Tasks.Count == c.Nodes.Count)
            {
                for (int i = 0; i < c.Tasks.Count; i++)
                    c.Tasks[i].Prj = c.Nodes[i];
            }
            if (c.Tasks != null)
            {
                foreach (var t in c.Tasks)
                {
                    if (t.IsCombineResult())
                    {
                        taskName = t.Name;
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
