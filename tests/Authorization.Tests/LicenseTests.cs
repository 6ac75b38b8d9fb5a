using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Component.UAV;
using Component.UObj;
using HostShare;
using HostShare.UAV;
using PluginAbs;
using UAVSim;
using Xunit;

namespace Authorization.Tests
{
    public class LicenseTests
    {
        [Fact]
        public void LicenceFileItemsReadAsKeyAndValidUntil()
        {
            var file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "[{\"Key\":\"old\",\"Value\":\"2024-01-01 00:00:00\"},{\"Key\":\"00112233-44556677-8899AABB-CCDDEEFF\",\"Value\":\"2025-12-31 23:59:59\"}]");
                // The file holds two items, and the expected result is the second one's key and
                // date.
                LicenseFile.ReadLicense(file, out var license, out var indate);
                Assert.Equal("00112233-44556677-8899AABB-CCDDEEFF", license);
                Assert.Equal(new DateTime(2025, 12, 31, 23, 59, 59), indate);
                // The date also survives a round trip through the yyyy-MM-dd HH:mm:ss text form
                // the file uses and back through AsDateTime.
                Assert.Equal(indate, indate.ToString("yyyy-MM-dd HH:mm:ss").AsDateTime());
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ChipIdIsExportedAsTheWholeFile()
        {
            var file = Path.GetTempFileName();
            LicenseFile.SaveChipId(file, "12345678-00000000-00000000-FFFFFFFF");
            Assert.Equal("12345678-00000000-00000000-FFFFFFFF", File.ReadAllText(file));
            File.Delete(file);
        }

        [Fact]
        public void ReadsTheChipIdAndWritesTheLicenceToTheAircraft()
        {
            using (var aircraft = new Aircraft())
            {
                var chip = aircraft.Objects.GetUObj<UObjUniqueID>();
                chip.Member.D1 = 0x12345678;
                // Only D1 and D4 are set, so D2 and D3 stay 0. The id read back shows each word as
                // eight hex digits: 12345678-00000000-00000000-FFFFFFFF.
                chip.Member.D4 = 0xFFFFFFFF;
                HostConfig.Config.UAVs.Clear();
                // Type code 13 is the UDP descriptor the adapter tests use: remote address and
                // port (here the aircraft's), then local address and port 0.
                HostConfig.Config.UAVs.Add(new UAVConfig { Name = "U1", Type = UAVTYPE.RESERVE, ConnName = $"13;127.0.0.1;{aircraft.Port};127.0.0.1;0;" });
                UAVAdmin.Init();
                var prompts = new List<string>();
                Host.PromptProc = prompts.Add;
                try
                {
                    var uav = UcLink.Singleton.Uav;
                    uav.BeginConnect();
                    WaitFor(() => UcLink.Singleton.IsConnected);
                    UcLink.Singleton.InitProc();

                    var obj = new UObj();
                    // No status has been read yet, so the view is expected to be empty until
                    // ReadChipId succeeds.
                    Assert.False(UcLink.Singleton.CurState.RefView(TreeTable.UavStatus, ref obj));
                    var read = new ManualResetEventSlim();
                    // The event is set only for a transaction that succeeded, so a failed read
                    // runs into the 10 second timeout.
                    UcLink.Singleton.CurState.ReadChipId(uav, s => { if (s.TransactSucc) read.Set(); });
                    Assert.True(read.Wait(10000));
                    Assert.True(UcLink.Singleton.CurState.RefView(TreeTable.UavStatus, ref obj));
                    Assert.Equal("12345678-00000000-00000000-FFFFFFFF", obj.Uid);

                    var paras = new TargetParaList
                    {
                        new TargetPara { Name = "license", Type = PrimType.String, Value = "00112233-44556677-8899AABB-CCDDEEFF" },
                        new TargetPara { Name = "indate", Type = PrimType.DateTime, Value = new DateTime(2025, 12, 31) }
                    };
                    Assert.True(uav.SetMultValueAsync(paras).Wait(10000));
                    var lic = aircraft.Objects.GetUObj<UObjLicense>().Member;
                    // The licence text's four hex groups land in the aircraft's licence object as
                    // four 32-bit words, in order.
                    Assert.Equal(new uint[] { 0x00112233, 0x44556677, 0x8899AABB, 0xCCDDEEFF }, new[] { lic.D1, lic.D2, lic.D3, lic.D4 });
                    // Writing the two values is expected to bring exactly one prompt, and that
                    // prompt mentions indate.
                    Assert.Contains("indate", Assert.Single(prompts));

                    paras[0].Value = "not hex";
                    // A licence that isn't hex makes the whole write report false.
                    Assert.False(uav.SetMultValueAsync(paras).Result);
                }
                finally
                {
                    Host.PromptProc = null;
                    UAVAdmin.DeInit(false);
                }
            }
        }

        /// <summary>
        /// Polls every 10 ms until the condition holds or the time runs out, then asserts it once
        /// more so that a timeout fails the test.
        /// </summary>
        private static void WaitFor(Func<bool> condition, int seconds = 5)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < until) Thread.Sleep(10);
            Assert.True(condition());
        }
    }
}
