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
        [InlineData(600)] // three parts, the last one short
        [InlineData(480)] // exactly two parts, no empty third one
        public void UploadsTheMissionAndDownloadsItBack(int length)
        {
            using (var aircraft = new Aircraft())
            {
                var item = Connect(aircraft);
                var mission = Enumerable.Range(0, length).Select(i => (byte)(i * 7)).ToArray();
                var file = Path.GetTempFileName();
                File.WriteAllBytes(file, mission);

                var upload = item.NewTransactSetMission(1, file);
                Assert.Same(Status.Success, Run(item, upload));
                Assert.True(upload.TransactSucc);
                Assert.Equal(mission, aircraft.Mission);
                Assert.Equal(1, aircraft.MissionVersion);

                var download = item.NewTransactGetMission();
                Assert.Same(Status.Success, Run(item, download));
                Assert.Equal(mission, download.misDat.ToArray());
                Assert.Equal(length / 36, download.Missions.Length);
                Assert.Equal(mission.Skip(36).Take(36), download.Missions[1].GetBytes());
                Assert.Equal(100, download.Percent);
                File.Delete(file);
            }
        }

        [Fact]
        public void AMissingFileUploadsNothing()
        {
            using (var aircraft = new Aircraft())
            {
                var item = Connect(aircraft);
                var upload = item.NewTransactSetMission(1, Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mis"));
                Assert.Same(Status.RspErr, Run(item, upload));
                Assert.False(upload.TransactSucc);
                Assert.Equal(0, aircraft.MissionVersion);
            }
        }
    }
}
