using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using Component.Survey;

namespace Planner
{
    /// <summary>
    /// The route-set dialog's name rule and its moves to the top and to the bottom, moved out of
    /// WinCombineSetting so that they run without a window.
    /// </summary>
    public static class CombineRule
    {
        /// <summary> Whether a typed character may stand in a route-set name. </summary>
        public static bool IsNameChar(string len)
        {
            var reg = new Regex("[0-9a-zA-Z_]");
            return reg.IsMatch(len);
        }

        public static void MoveTop(IList items, IList selectedItems)
        {
            // Walking from the bottom up, each item goes in ahead of the ones already moved, so the
            // selected items keep their order at the top.
            foreach (PlanTask var in selectedItems.Cast<PlanTask>().ToList().OrderByDescending(h => items.IndexOf(h)).ToArray())
            {
                int idx = items.IndexOf(var);
                if (idx == 0) return;

                items.Remove(var);
                items.Insert(0, var);
            }
        }

        public static void MoveBottom(IList items, IList selectedItems)
        {
            // Walking from the top down, each item is appended after the ones already moved, so the
            // selected items keep their order at the bottom.
            foreach (PlanTask var in selectedItems.Cast<PlanTask>().ToList()
                                             .OrderBy(h => items.IndexOf(h)).ToArray())
            {
                int idx = items.IndexOf(var);
                if (idx == items.Count - 1) return;

                items.Remove(var);
                // After the Remove, Count is the end index, so this appends.
                items.Insert(items.Count, var);
            }
        }
    }
}
