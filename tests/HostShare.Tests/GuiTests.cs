using System.IO;
using System.Linq;
using Component.UObj;
using Newtonsoft.Json;
using Xunit;

namespace HostShare.Tests
{
    [Collection("HostConfig")]
    public class GuiTests
    {
        [Fact]
        public void TheUavManagersListIsSavedForTheNextStart()
        {
            var uav = new UAVConfig { Name = "GuiTests-1", Type = UAVTYPE.MULTIROTOR, ConnName = "COM9:115200", Remarks = "r" };
            HostConfig.Config.UAVs.Add(uav);
            try
            {
                // What WinUAVManager calls after checking the rows.
                Common.LoadAllConfigFromMem(true);

                var saved = JsonConvert.DeserializeObject<HostConfig>(File.ReadAllText(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "HostConfig.json")));
                Assert.Contains(saved.UAVs, u => u.Name == "GuiTests-1" && u.Type == UAVTYPE.MULTIROTOR && u.ConnName == "COM9:115200");
                Assert.True(HostConfig.UavNameExists("GuiTests-1"));
                Assert.False(HostConfig.CfgNameCheckAllSpace("   "));
            }
            finally
            {
                HostConfig.Config.UAVs.Remove(uav);
                HostConfig.Config.Save();
            }
        }
    }
}
