/*
 * Runs one full solve through shared singletons. Workbench.Load opens a project in a temporary
 * folder, and SolverDataPubSub holds the selected rover file and its base files.
 * PPKHelper.LoadData and then Processing run the engine, which raises ProcDoneEvent when it
 * finishes. The one rover file is also used as its own base.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace PPKSolver.Tests
{
    /// <summary>The solve: the rover against its base through the engine (the stand-in under stubs/ALppk).</summary>
    public class ProjectTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "PPKProject" + Guid.NewGuid().ToString("N"));

        public ProjectTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// This is a minimal RINEX 3.02 observation header with a single epoch line. Its first and
        /// last observation times and its 1 s interval fix the number of expected points.
        /// </summary>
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
        public void Solve_GivesTheRoverThePointsOfTheEnginesResult()
        {
            var rover = Path.Combine(_dir, "rover.24o");
            File.WriteAllText(rover, Header);
            Workbench.Load(Path.Combine(_dir, "a.ppk"));
            var pub = SolverDataPubSub.Instance;
            pub.SelectedRevFile = new GnssFileItem(rover);
            pub.BaseFiles = new List<GnssFileItem> { new GnssFileItem(rover) };
            var done = new ManualResetEventSlim();
            // The handler is attached before processing starts, so a quick finish still releases
            // the wait.
            PPKHelper.Instance.ProcDoneEvent += p => done.Set();

            PPKHelper.Instance.LoadData();
            PPKHelper.Instance.Processing();

            Assert.True(done.Wait(10000));
            var points = pub.SelectedRevFile.RevisedPoints;
            // From 02:30:00 to 03:00:30.5 at 1 s gives 1830 whole steps plus the first epoch, so
            // 1831 points.
            Assert.Equal(1831, points.Count);
            // UtcTime is seconds of the day: 2.5 h × 3600 = 9000.
            Assert.Equal((9000.0, 5), (points[0].UtcTime, points[0].Code));
            Assert.Equal(1831, pub.SelectedRevFile.OutputLine.Count);
        }
    }
}
