using System;
using System.Collections.Generic;
using System.Linq;
using Component.Survey;

namespace Planner
{
    /// <summary>
    /// Checks on the open project (PrjAdmin.CurItem) before a route is rebuilt, and the settings
    /// a new area starts with.
    /// </summary>
    public static class SurveyHelper
    {
        /// <summary>
        /// The settings an area drawn on the map starts with: the defaults of the planner's first
        /// aircraft, a multirotor, spaced for its first camera (its short side along the track).
        /// </summary>
        public static PlanSetting NewSetting()
        {
            var setting = new PlanSetting();
            setting.SetDefault4Mc();
            var camera = Sql.GetCameras(setting.Uav).Rows[setting.Camera];
            setting.Update(Convert.ToSingle(camera["Height"]), Convert.ToSingle(camera["Width"]), Convert.ToDouble(camera["Px"]), Convert.ToSingle(camera["Focal"]));
            return setting;
        }

        /// <summary>
        /// Every area and every task of an area has a name, and no name is used twice among the
        /// areas or among one area's tasks. msg lists what is wrong.
        /// </summary>
        public static bool CheckTaskName(out string msg)
        {
            var item = PrjAdmin.CurItem;
            var areas = new List<PlanContainer>();
            if (item?.Regions != null) areas.AddRange(item.Regions);
            if (item?.Stripes != null) areas.AddRange(item.Stripes);
            if (item?.FreeLines != null) areas.AddRange(item.FreeLines);
            var faults = Faults("区域", areas.Select(a => a.Name)).ToList();
            foreach (var area in areas.Where(a => a.Tasks != null))
                faults.AddRange(Faults(area.Name + " 的任务", area.Tasks.Select(t => t.Name)));
            msg = string.Join("\n", faults);
            return faults.Count == 0;
        }

        private static IEnumerable<string> Faults(string what, IEnumerable<string> names)
        {
            var list = names.ToList();
            if (list.Any(string.IsNullOrWhiteSpace))
                yield return $"{what}名称不能为空";
            foreach (var name in list.Where(n => !string.IsNullOrWhiteSpace(n)).GroupBy(n => n).Where(g => g.Count() > 1))
                yield return $"{what}名称重复: {name.Key}";
        }
    }
}
