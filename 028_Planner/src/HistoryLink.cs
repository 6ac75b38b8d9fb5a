using System;
using System.Collections.Generic;
using Component.Survey;

namespace Planner
{
    /// <summary>
    /// Which settings each planning form shows, by the form's row index.
    /// </summary>
    public class HistoryLink
    {
        private static readonly Dictionary<Guid, PlanSetting> Links = new Dictionary<Guid, PlanSetting>();

        public static HistoryLink GetHistoryLink(PlanSetting setting) => new HistoryLink();

        /// <summary>
        /// Settings keep no history of their own here: the serialized settings are linked as they are.
        /// </summary>
        public string LinkComponent(string component) => component;

        public static void WriteHistoryLink(PlanSetting setting, Guid rowIndex) => Links[rowIndex] = setting;

        public static PlanSetting Find(string rowIndex) => Links.TryGetValue(Guid.Parse(rowIndex), out var setting) ? setting : null;
    }
}
