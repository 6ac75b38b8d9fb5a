using System.Collections.Generic;

namespace PPKSolver
{
    /// <summary>A PPK project: its settings, kept in the project file, and the baselines of the last solve.</summary>
    public class PrjItem
    {
        internal const string SettingKey = "PPK-SETTING";

        public PPKSetting Set { get; } = ObjectStorage.Restore<PPKSetting>(SettingKey) ?? new PPKSetting();

        /// <summary>One entry per base of the last solve, in the order of the base files.</summary>
        public List<PosRoveVec> CurPosRoveVec { get; } = new List<PosRoveVec>();
    }
}
