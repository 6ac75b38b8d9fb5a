using System.Collections.Generic;
using Component.GIS;

namespace Component.UAV
{
    /// <summary>
    /// Flight state from telemetry: the position and the track flown, the command step (slot in
    /// the high byte, step in the low byte), whether the aircraft answers, its stage, whether it
    /// inspects a POI and which pattern runs.
    /// </summary>
    public class UAVSts
    {
        public AbsPos LocPos { get; internal set; } = new AbsPos();

        public List<AbsPos> OriPos { get; } = new List<AbsPos>();

        public int CmdStep { get; internal set; }

        public bool Cnnt { get; internal set; }

        public byte StageStatus { get; internal set; }

        public bool InsPoiStt { get; internal set; }

        public int PtnTriggerType { get; internal set; }
    }
}
