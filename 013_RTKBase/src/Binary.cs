using System.IO.Ports;
using System.Linq;

namespace RTKBase
{
    /// <summary>Frames to and from the base radio.</summary>
    public static class Binary
    {
        private static readonly byte[] Head = { 0xFE, 0x55, 0xAA, 0x55, 0xAA };

        /// <summary>A frame: FE 55 AA 55 AA, the data length (2 bytes, high first), the command, the data, then the XOR of command and data.</summary>
        public static byte[] Build(byte[] cmd, byte[] data)
        {
            var body = cmd.Concat(data).ToArray();
            var xor = body.Aggregate((byte)0, (x, b) => (byte)(x ^ b));
            return Head.Concat(new[] { (byte)(data.Length >> 8), (byte)data.Length }).Concat(body).Concat(new[] { xor }).ToArray();
        }

        /// <summary>The bytes the port holds now.</summary>
        public static byte[] Read(SerialPort port)
        {
            var buffer = new byte[port.BytesToRead];
            var count = port.Read(buffer, 0, buffer.Length);
            return buffer.Take(count).ToArray();
        }
    }
}
