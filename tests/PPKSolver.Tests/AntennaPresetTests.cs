/*
 * Points PPKConfig at a fresh temporary presets file for each test and writes preset XML in the
 * AntSettingItem layout. It checks that a missing file, or a file with no usable entries, gets a
 * single default preset written back. It also checks that entries with a short or missing offset
 * pair are dropped and the rest are ordered. Load reaches the admin's non-public Load method by
 * reflection; the first test reads the presets through AntennaBase.AntennaList instead.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace PPKSolver.Tests
{
    /// <summary>The antenna presets (AntSettingAdmin) and the antenna list the import check reads from them.</summary>
    public class AntennaPresetTests : IDisposable
    {
        private readonly string _path = Path.Combine(Path.GetTempPath(), "AntSetting" + Guid.NewGuid().ToString("N") + ".xml");

        public AntennaPresetTests()
        {
            // The path is set in the constructor, so each test reads and writes only its own file.
            PPKConfig.Instance.AntSettingPath = _path;
        }

        public void Dispose() => File.Delete(_path);

        private static string Item(string name, string l1, string l2) =>
            $"<AntSettingItem><Name>{name}</Name><R0>1</R0>{l1}{l2}<dh>0</dh></AntSettingItem>";

        /// <summary>
        /// Each value becomes a double element; passing a single value makes the short pair that
        /// loading rejects.
        /// </summary>
        private static string Pair(string tag, params double[] values) =>
            $"<{tag}>" + string.Concat(values.Select(v => $"<double>{v}</double>")) + $"</{tag}>";

        private void WritePresets(params string[] items) =>
            File.WriteAllText(_path, "<?xml version=\"1.0\"?><ArrayOfAntSettingItem>" + string.Concat(items) + "</ArrayOfAntSettingItem>");

        private static AntSettingAdmin Load()
        {
            var admin = new AntSettingAdmin();
            typeof(AntSettingAdmin).GetMethod("Load", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(admin, null);
            return admin;
        }

        [Fact]
        public void ImportCheck_FindsTheRoverAntennaAmongThePresetsWithItsTwoFrequencies()
        {
            WritePresets(Item("TRM55971.00", Pair("L1", 0.1, 0.2), Pair("L2", 0.3, 0.4)));
            var antenna = AntennaBase.AntennaList["TRM55971.00"];
            Assert.Equal(new[] { FreqID.L1, FreqID.L2 }, antenna.AntHue.Values.Select(h => h.FreqID).ToArray());
            // The L2 offsets come straight from the preset's L2 pair.
            Assert.Equal(new[] { 0.3, 0.4 }, antenna.AntHue[FreqID.L2].Offset);
        }

        [Fact]
        public void MissingFile_GetsTheDefaultPresetWritten()
        {
            var admin = Load();
            Assert.Equal("默认[L1=0,L2=0,高差=0]", admin.Items.Single().Name);
            Assert.True(File.Exists(_path));
        }

        [Fact]
        public void BadEntries_AreDroppedEvenWhenAdjacent_AndTheRestIsSortedByOffsetSum()
        {
            WritePresets(
                Item("big", Pair("L1", 0.5, 0), Pair("L2", 0, 0)),
                Item("short", Pair("L1", 0.1), Pair("L2", 0, 0)),
                Item("noL2", Pair("L1", 0, 0), ""),
                Item("small", Pair("L1", 0.1, -0.2), Pair("L2", 0.3, 0)));
            // Offset sums: big is 0.5 and small is 0.1 − 0.2 + 0.3 + 0 = 0.2, so small comes
            // first. short, with one L1 value, and noL2 are both dropped.
            Assert.Equal(new[] { "small", "big" }, Load().Items.Select(i => i.Name));
        }

        [Fact]
        public void OnlyBadEntries_AreReplacedByTheDefaultPreset()
        {
            WritePresets(Item("short", Pair("L1", 0.1), Pair("L2", 0, 0)));
            Assert.Equal("默认[L1=0,L2=0,高差=0]", Load().Items.Single().Name);
            // The default preset is also saved to the file, not only held in memory.
            Assert.Contains("默认", File.ReadAllText(_path));
        }
    }
}
