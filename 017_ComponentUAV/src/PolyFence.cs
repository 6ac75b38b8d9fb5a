/*
 * A fence made of FenceItems; FenceItemCount is read live from the list.
 */
using System.Collections.Generic;

namespace Component.UAV
{
    public class PolyFence
    {
        public List<FenceItem> FenceItems { get; } = new List<FenceItem>();

        public int FenceItemCount => FenceItems.Count;
    }
}
