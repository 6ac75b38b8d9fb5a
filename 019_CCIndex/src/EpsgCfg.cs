using System.Collections.Generic;

namespace CCIndex
{
    /// <summary>
    /// The coordinate systems offered, and the one chosen.
    /// </summary>
    public static class EpsgCfg
    {
        public static List<Epsg> EpsgList { get; set; } = new List<Epsg>();

        public static Epsg Selected { get; private set; }

        public static void SetSelected(int index)
        {
            Selected = EpsgList[index];
        }
    }
}
