/*
 * Exercises GlobalUtil.WriteIni and ReadIni on a file under a fresh temporary directory, which
 * Dispose removes with all its contents.
 */
using System;
using System.IO;
using Xunit;

namespace RTKBase.Tests
{
    /// <summary>The window's ini settings (Wi-Fi name, the aircraft link's address).</summary>
    public class SettingsTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "RTKBase" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_dir))
                Directory.Delete(_dir, true);
        }

        [Fact]
        public void Ini_SetsAKeyInItsSection_AndReadsTheDefaultForAMissingOne()
        {
            // The config folder does not exist yet, so the first WriteIni has to create it.
            var path = Path.Combine(_dir, "config", "setting.ini");
            GlobalUtil.WriteIni("网络", "ssid", "BASE-01", path);
            GlobalUtil.WriteIni("其他", "ssid", "x", path);
            GlobalUtil.WriteIni("网络", "ip", "127.0.0.1", path);
            GlobalUtil.WriteIni("网络", "ssid", "BASE-02", path);

            // A rewritten key is replaced in place, the same key in another section stays
            // separate, and a new key goes at the end of its own section.
            Assert.Equal(new[] { "[网络]", "ssid=BASE-02", "ip=127.0.0.1", "[其他]", "ssid=x" }, File.ReadAllLines(path));
            Assert.Equal("BASE-02", GlobalUtil.ReadIni("网络", "ssid", "", path));
            // A missing key, or a missing file, returns the given default.
            Assert.Equal("28107", GlobalUtil.ReadIni("网络", "port", "28107", path));
            Assert.Equal("none", GlobalUtil.ReadIni("网络", "ip", "none", Path.Combine(_dir, "missing.ini")));
        }
    }
}
