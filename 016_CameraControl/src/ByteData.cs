/*
 * Wraps one byte array so that MAVLink fields can be read and written at absolute indexes. It
 * applies no bounds check and no header offset, so callers pass the position of each field inside
 * the whole array. Multi-byte values go through BitConverter and follow its byte order.
 */
namespace CameraControl
{
    using System;

    /// <summary>
    /// Reads and writes little-endian fields at absolute positions of one byte array.
    /// </summary>
    public class ByteData
    {
        /// <summary>
        /// The caller's array is kept by reference, so every write lands in that array and is seen
        /// by anyone else holding it.
        /// </summary>
        private readonly byte[] buffer;

        public ByteData(byte[] buffer)
        {
            this.buffer = buffer;
        }

        public byte GetByte(int index) => this.buffer[index];

        /// <summary>
        /// A MAVLink char takes one byte.
        /// </summary>
        public char GetChar(int index) => (char)this.buffer[index];

        public short GetInt16(int index) => BitConverter.ToInt16(this.buffer, index);

        public ushort GetUInt16(int index) => BitConverter.ToUInt16(this.buffer, index);

        public int GetInt32(int index) => BitConverter.ToInt32(this.buffer, index);

        public uint GetUInt32(int index) => BitConverter.ToUInt32(this.buffer, index);

        public void WriteByte(int index, byte value) => this.buffer[index] = value;

        /// <summary>
        /// Only the low byte of the char is kept, so characters above 255 lose their high byte.
        /// </summary>
        public void WriteChar(int index, char value) => this.buffer[index] = (byte)value;

        public void WriteInt16(int index, short value) => BitConverter.GetBytes(value).CopyTo(this.buffer, index);

        public void WriteUInt16(int index, ushort value) => BitConverter.GetBytes(value).CopyTo(this.buffer, index);

        public void WriteInt32(int index, int value) => BitConverter.GetBytes(value).CopyTo(this.buffer, index);

        public void WriteUInt32(int index, uint value) => BitConverter.GetBytes(value).CopyTo(this.buffer, index);
    }
}
