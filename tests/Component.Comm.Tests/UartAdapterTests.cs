/*
 * Checks the serial-port adapter from three sides. A descriptor string is split into the port
 * setting fields, the factory rejects a descriptor with too few fields, and port detection reports
 * this machine's port names along with a plug-in flag.
 */
using System;
using System.IO.Ports;
using Component.Comm;
using Component.Sharemem;
using Xunit;

namespace Component.Comm.Tests
{
    public class UartAdapterTests
    {
        [Fact]
        public void SettingsAreReadFromDescriptorFields()
        {
            var file = new StreamPortSettingFile();

            // With a leading type field and a trailing semicolon, the result starts at the port
            // name and holds the seven setting fields.
            Assert.Equal(new[] { "COM3", "_USER_DEFINE_", "250000", "Even", "7", "2", "1" },
                file.Read("1;COM3;_USER_DEFINE_;250000;Even;7;2;1;"));
            Assert.Equal("COM3", file.Read("COM3;9600;;None;8;1;0")[0]);
            // A descriptor with too few fields gives null rather than a partial array.
            Assert.Null(file.Read("1;COM3;9600;"));
        }

        [Fact]
        public void SerialTypeBuildsUartAdapterThatRejectsMissingSettings()
        {
            var error = Assert.Throws<Exception>(() => CommFactory.Create("1;COM3;9600;"));
            // The exception message must carry the parse-failure text shown.
            Assert.Contains("设置字符串解析失败", error.Message);
        }

        [Fact]
        public void DetectListsThePortsOfThisMachine()
        {
            var isPlugin = false;
            var names = UartAdapter.Detect(ref isPlugin);

            Assert.Equal(SerialPort.GetPortNames(), names);
            Assert.Equal(names, UartAdapter.PortNames);
            // The flag must match whether any port was found on the first call.
            Assert.Equal(names.Length > 0, isPlugin);

            UartAdapter.Detect(ref isPlugin);
            // A repeat detection with the same ports must report false.
            Assert.False(isPlugin);
        }
    }
}
