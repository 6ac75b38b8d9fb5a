using System;
using System.Runtime.CompilerServices;

namespace Component.UAV
{
    /// <summary>
    /// What the server transactions command: an aircraft's objects (UObjDB) and the key of the
    /// operator on this station, who owns them.
    /// </summary>
    public class CmdTarget
    {
        private static readonly ConditionalWeakTable<UAVItem, CmdTarget> Targets = new ConditionalWeakTable<UAVItem, CmdTarget>();

        private CmdTarget(UAVItem item)
        {
            OpKey = Guid.NewGuid().ToString("N");
            UObjDB = new UObjDB(item, OpKey);
        }

        /// <summary>
        /// The target of an aircraft, the same for every transaction on it.
        /// </summary>
        public static CmdTarget Of(UAVItem item) => Targets.GetValue(item, i => new CmdTarget(i));

        public string OpKey { get; }

        public UObjDB UObjDB { get; }
    }
}
