namespace Planner.MapTools
{
    /// <summary>
    /// Entries of the survey dictionary: kinds of region (PlanRegion.Type) and how a region is
    /// flown (PlanRegion.EomFlyMode).
    /// </summary>
    public class SysDictEntry
    {
        private SysDictEntry(int id)
        {
            ID = id;
        }

        public int ID { get; }

        public static readonly SysDictEntry RegionLand = new SysDictEntry(0);
        public static readonly SysDictEntry RegionPoint = new SysDictEntry(1);
        public static readonly SysDictEntry RegionWater = new SysDictEntry(2);
        public static readonly SysDictEntry FlyModeSurvey = new SysDictEntry(0);
    }
}
