using System.Collections.Generic;
using System.Linq;

namespace PPKSolver
{
    /// <summary>The antenna types the solver knows: one per antenna preset (AntSettingAdmin), by the preset's name.</summary>
    public static class AntennaBase
    {
        private static Dictionary<string, Antenna> _mAntennaList;

        /// <summary>Built from the presets on first use; a file's antenna type (RINEX "ANT # / TYPE") is looked up here.</summary>
        public static Dictionary<string, Antenna> AntennaList =>
            _mAntennaList ??= AntSettingAdmin.Instance.Items.GroupBy(i => i.Name).ToDictionary(g => g.Key, g => ToAntenna(g.First()));

        private static Antenna ToAntenna(AntSettingItem item)
        {
            var antenna = new Antenna();
            antenna.AntHue[FreqID.L1] = new AntennaHue { FreqID = FreqID.L1, Offset = item.L1 };
            antenna.AntHue[FreqID.L2] = new AntennaHue { FreqID = FreqID.L2, Offset = item.L2 };
            return antenna;
        }
    }
}
