using System.IO.Ports;

namespace Component.Sharemem
{
    /// <summary>
    /// Serial Port Helper
    /// </summary>
    internal static class SerialPortHelper
    {
        /// <summary>
        /// Names of the serial ports present on this machine
        /// </summary>
        public static string[] EnumeratePorts()
        {
            return SerialPort.GetPortNames();
        }
    }
}
