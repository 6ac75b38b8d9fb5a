using System.Collections.Generic;
using System.Linq;
using Component.Survey;

namespace Planner
{
    /// <summary>
    /// Plan data of the open project (PrjAdmin.CurItem): its areas by name (TaskGroup) and its
    /// route sets by Id (PlanCombine). Save writes the route sets into the project, each with the
    /// areas its GroupIds name, and the project to its file.
    /// </summary>
    public class PlanDb
    {
        private PrjItem _mItem;
        private readonly Dictionary<int, PlanCombine> _mCombine = new Dictionary<int, PlanCombine>();

        private PrjItem Item
        {
            get
            {
                if (_mItem != PrjAdmin.CurItem)
                {
                    _mItem = PrjAdmin.CurItem;
                    _mCombine.Clear();
                    // Sets stored without an Id (or with a taken one) get the next free number.
                    foreach (var c in _mItem?.Combine ?? new List<PlanCombine>())
                    {
                        if (_mCombine.ContainsKey(c.Id))
                            c.Id = _mCombine.Keys.Max() + 1;
                        _mCombine.Add(c.Id, c);
                    }
                }
                return _mItem;
            }
        }

        /// <summary>
        /// The areas of the project: its regions, stripes and free lines.
        /// </summary>
        public IEnumerable<PlanContainer> Areas => new IEnumerable<PlanContainer>[] { Item?.Regions, Item?.Stripes, Item?.FreeLines }
            .Where(l => l != null).SelectMany(l => l);

        /// <summary>
        /// The areas of the project by name (the first of a name).
        /// </summary>
        public Dictionary<string, PlanTask> TaskGroup => Areas.Where(a => a.Name != null).GroupBy(a => a.Name)
            .ToDictionary(g => g.Key, g => (PlanTask)g.First());

        public Dictionary<int, PlanCombine> PlanCombine
        {
            get
            {
                _ = Item;
                return _mCombine;
            }
        }

        public void Save()
        {
            var item = Item;
            if (item == null)
                return;
            var areas = TaskGroup;
            foreach (var c in _mCombine.Values)
            {
                var members = (c.GroupIds ?? new string[0]).Where(areas.ContainsKey).Select(n => areas[n]).ToList();
                c.Regions = members.OfType<PlanRegion>().ToList();
                c.Stripes = members.OfType<PlanStripe>().ToList();
                c.FreeLines = members.OfType<PlanFreeLine>().ToList();
            }
            item.Combine = _mCombine.Values.OrderBy(c => c.Id).ToList();
            PrjItem.UpdateFile(item);
        }
    }
}
