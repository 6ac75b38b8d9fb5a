using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace PPKSolver.Tests
{
    /// <summary>The project file: the GNSS file lists and the project settings come back when the project is opened again.</summary>
    public class ProjectTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "PPKProject" + Guid.NewGuid().ToString("N"));

        public ProjectTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose() => Directory.Delete(_dir, true);

        private const string Header =
            "     3.02           OBSERVATION DATA    M                   RINEX VERSION / TYPE\n" +
            "1234                TRIMBLE R10         5.10                REC # / TYPE / VERS\n" +
            "5678                TRM55971.00     NONE                    ANT # / TYPE\n" +
            " -2148744.3969  4426641.2099  4044655.8564                  APPROX POSITION XYZ\n" +
            "        1.5000        0.0000        0.0000                  ANTENNA: DELTA H/E/N\n" +
            "     1.000                                                  INTERVAL\n" +
            "  2024     3    15     2    30    0.0000000     GPS         TIME OF FIRST OBS\n" +
            "  2024     3    15     3     0   30.5000000     GPS         TIME OF LAST OBS\n" +
            "                                                            END OF HEADER\n" +
            "> 2024 03 15 02 30  0.0000000  0  1\n";

        [Fact]
        public void AddedFile_IsReadFromItsHeader_AndTheListComesBackFromTheProject()
        {
            var obs = Path.Combine(_dir, "rover.24o");
            File.WriteAllText(obs, Header);
            var prj = Path.Combine(_dir, "a.ppk");
            Workbench.Load(prj);
            ObjectStorage.Store("ROVER-DATA1", new List<GnssFileItem> { new GnssFileItem(obs) });
            ObjectStorage.Store("ROVER-VER", 1L);

            Workbench.Load(prj);
            var item = ObjectStorage.Restore<List<GnssFileItem>>("ROVER-DATA" + ObjectStorage.GetInt64("ROVER-VER")).Single();
            Assert.Equal(("TRIMBLE R10", "TRM55971.00     NONE", 1.0), (item.RecType, item.AntType, item.SampleRate));
            Assert.Equal(new DateTime(2024, 3, 15, 3, 0, 30, 500), item.EndEp);
            Assert.Equal(1.5, item.AntDeltaHEN[0]);
            Assert.Equal(39.6, item.PosBLH[0] * 180 / Math.PI, 1);
            Assert.Equal(115.9, item.PosBLH[1] * 180 / Math.PI, 1);
            Assert.Equal("rover.24o", item.ToString());
        }

        [Fact]
        public void SavedSettings_ComeBackWithTheProject_AndANewProjectStartsFromTheDefaults()
        {
            var prj = Path.Combine(_dir, "b.ppk");
            Workbench.Load(prj);
            var set = Workbench.CurPrj.Set;
            set.CoorType = 1;
            set.BasalLa = -2148744.3969;
            set.Constellation.ATable = "0S2";
            set.SaveConfig();

            Workbench.Load(Path.Combine(_dir, "c.ppk"));
            Assert.Equal(("012", 0), (Workbench.CurPrj.Set.Constellation.ATable, Workbench.CurPrj.Set.CoorType));
            Assert.Equal(5, Workbench.CurPrj.Set.StopAng * 57.2958, 3);

            Workbench.Load(prj);
            Assert.Equal((1, -2148744.3969, "0S2"), (Workbench.CurPrj.Set.CoorType, Workbench.CurPrj.Set.BasalLa, Workbench.CurPrj.Set.Constellation.ATable));
        }
    }
}
