using System.Collections.Generic;
using Component.Mission;

namespace Component.UAV
{
    /// <summary>
    /// The aircraft's missions, one command list per slot, and how it flies them.
    /// </summary>
    public class UAVMission
    {
        private readonly List<FlyCmdItem>[] _mSlots = { new List<FlyCmdItem>(), new List<FlyCmdItem>(), new List<FlyCmdItem>() };

        public List<FlyCmdItem> this[int slot] => _mSlots[slot];

        public byte CfgAutoHgt { get; set; }

        public bool CfgAutoSpeed { get; set; }

        public bool CfgAutoYaw { get; set; }

        public bool CfgRefYaw { get; set; }
    }
}
