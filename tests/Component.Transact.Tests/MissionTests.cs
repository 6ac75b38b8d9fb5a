/*
 * Uploads mission files to the simulated aircraft and reads them back. NewTransactSetMission sends
 * a file's raw bytes as version 1, and the aircraft records the bytes, the version and whether the
 * mission started. The download comes back as 36-byte frames, so the theory gives its sizes in
 * frames. In the failure cases, a missing file leaves the aircraft's version at 0, while an empty
 * file is stored but never started.
 */
using System;
using System.IO;
using System.Linq;
using Component.UAV;
using UAVSim;
using Xunit;

namespace Component.Transact.Tests
{
    public class MissionTests : Link
    {
        [Theory]
        [InlineData(10)] // a download of three chunks, the last one short
        [InlineData(93)] // a download of exactly 21 whole chunks, no empty 22nd one
        public void UploadsTheMissionAndDownloadsItBack(int frames)
        {
            using (var aircraft = new Aircraft())
            {
                var item = Connect(aircraft);
                // Byte i holds i * 7 cut to a byte, so neighbouring frames differ and a shifted or
                // swapped frame would show up.
                var mission = Enumerable.Range(0, frames * 36).Select(i => (byte)(i * 7)).ToArray();
                var file = Path.GetTempFileName();
                File.WriteAllBytes(file, mission);

                var upload = item.NewTransactSetMission(1, file);
                Assert.Same(Status.Success, Run(item, upload));
                Assert.True(upload.TransactSucc);
                Assert.Equal(mission, aircraft.Mission);
                Assert.Equal(1, aircraft.MissionVersion);
                Assert.True(aircraft.MissionStarted);

                var download = item.NewTransactGetMission();
                Assert.Same(Status.Success, Run(item, download));
                Assert.Equal(mission, download.misDat.ToArray());
                Assert.Equal(frames, download.Missions.Length);
                // Frame 1 must hold bytes 36 to 71 of the file.
                Assert.Equal(mission.Skip(36).Take(36), download.Missions[1].GetBytes());
                File.Delete(file);
            }
        }

        [Fact]
        public void AMissingFileUploadsNothing()
        {
            using (var aircraft = new Aircraft())
            {
                var item = Connect(aircraft);
                // A new Guid as the file name gives a path that does not exist.
                var upload = item.NewTransactSetMission(1, Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mis"));
                Assert.Same(Status.RspErr, Run(item, upload));
                Assert.Equal("设置航点失败", upload.RspError);
                Assert.Equal(0, aircraft.MissionVersion);
            }
        }

        [Fact]
        public void AnEmptyMissionIsNotStarted()
        {
            using (var aircraft = new Aircraft())
            {
                var item = Connect(aircraft);
                // GetTempFileName creates an empty file, so this upload carries zero bytes.
                var file = Path.GetTempFileName();
                Assert.Same(Status.RspErr, Run(item, item.NewTransactSetMission(1, file)));
                // Uploaded, then refused at the start.
                Assert.Equal(1, aircraft.MissionVersion);
                Assert.False(aircraft.MissionStarted);
                File.Delete(file);
            }
        }
    }
}
