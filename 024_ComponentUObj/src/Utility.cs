/*
 * Writes 16- and 32-bit integers and floats into a byte buffer, least significant byte first;
 * every public overload turns its value into an unsigned bit pattern and a byte count for one
 * shared loop.
 */
namespace Component.UObj
{
    public static class Utility
    {
        /// <summary>
        /// Writes integers low byte first, whatever the host byte order.
        /// </summary>
        public static class Endian
        {
            public static void WriteLittleEndian(byte[] buf, int startIndex, ushort val) => WriteLittleEndian(buf, startIndex, val, 2);
            public static void WriteLittleEndian(byte[] buf, int startIndex, short val) => WriteLittleEndian(buf, startIndex, (ushort)val, 2);
            public static void WriteLittleEndian(byte[] buf, int startIndex, uint val) => WriteLittleEndian(buf, startIndex, val, 4);
            public static void WriteLittleEndian(byte[] buf, int startIndex, int val) => WriteLittleEndian(buf, startIndex, (uint)val, 4);
            /// <summary>
            /// The bytes are taken and read back in host order, so the float's IEEE bits pass
            /// through unchanged on any host.
            /// </summary>
            public static void WriteLittleEndian(byte[] buf, int startIndex, float val) =>
                WriteLittleEndian(buf, startIndex, System.BitConverter.ToUInt32(System.BitConverter.GetBytes(val), 0), 4);

            private static void WriteLittleEndian(byte[] buf, int startIndex, uint val, int size)
            {
                // Byte i gets bits 8i to 8i+7, so 0x1234 in two bytes becomes 34 12; buf needs
                // size bytes from startIndex.
                for (var i = 0; i < size; i++)
                    buf[startIndex + i] = (byte)(val >> (8 * i));
            }
        }
    }
}
