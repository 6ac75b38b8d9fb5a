using System;
using System.IO;
using Xunit;

namespace RTKBase.Tests
{
    /// <summary>The window's saved account (JSON) and its ini settings (Wi-Fi name, the aircraft link's address).</summary>
    public class SettingsTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "RTKBase" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_dir))
                Directory.Delete(_dir, true);
        }

        [Fact]
        public void Account_ComesBackAsSaved_AndABrokenFileGivesNone()
        {
            var info = new NtripUserInfo { UserName = "wifi", Password = "pw", Domain = "d", Address = "127.0.0.1", Port = "18001", NtripUser = "u", NtripPwd = "p", Mountpoint = "RTCM32" };
            var back = Json.ToObject<NtripUserInfo>(Json.ToJsonIns(info));
            Assert.Equal(Json.ToJsonIns(info), Json.ToJsonIns(back));
            Assert.Equal("RTCM32", back.Mountpoint);
            Assert.Null(Json.ToObject<NtripUserInfo>("{ not json"));
        }

        [Fact]
        public void Ini_SetsAKeyInItsSection_AndReadsTheDefaultForAMissingOne()
        {
            var path = Path.Combine(_dir, "config", "setting.ini");
            GlobalUtil.WriteIni("网络", "ssid", "BASE-01", path);
            GlobalUtil.WriteIni("其他", "ssid", "x", path);
            GlobalUtil.WriteIni("网络", "ip", "127.0.0.1", path);
            GlobalUtil.WriteIni("网络", "ssid", "BASE-02", path);

            Assert.Equal(new[] { "[网络]", "ssid=BASE-02", "ip=127.0.0.1", "[其他]", "ssid=x" }, File.ReadAllLines(path));
            Assert.Equal("BASE-02", GlobalUtil.ReadIni("网络", "ssid", "", path));
            Assert.Equal("28107", GlobalUtil.ReadIni("网络", "port", "28107", path));
            Assert.Equal("none", GlobalUtil.ReadIni("网络", "ip", "none", Path.Combine(_dir, "missing.ini")));
        }
    }
}
