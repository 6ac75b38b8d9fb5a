/*
 * Converts a serial-control record between a byte buffer and typed fields: a baud rate, a timeout,
 * device and flag codes, a byte count and a data block. Deserialize reads the 9-byte header and
 * then passes count and the position after the header to a CopyTo helper for the data. Serialize
 * always writes a 70-byte data area after the header, so each written record is 79 bytes whatever
 * count holds.
 */
using Mav2CommonEnum;
using System;
using System.Text;

namespace CameraControl
{

    public class SerialControlPayload : IPayload
    {
        private uint baudrate;
        private ushort timeout;
        private SerialControlDev device;
        private SerialControlFlag flags;
        private byte count;
        private byte[] data;
        public byte GetMaxByteSize()
        {
            return 79;
        }

        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.baudrate = BitConverter.ToUInt32(buffer, offset + 0);
            this.timeout = BitConverter.ToUInt16(buffer, offset + 4);
            this.device = (SerialControlDev)buffer[offset + 6];
            this.flags = (SerialControlFlag)buffer[offset + 7];
            this.count = buffer[offset + 8];
            // Count is read at offset + 8 just above and decides how many data bytes are
            // requested, so it has to be assigned before this line.
            this.data = buffer.CopyTo(offset + 9, this.count);
        }

        /// <summary>
        /// The header is 4 + 2 + 1 + 1 + 1 = 9 bytes, followed by the 70-byte data area. The buffer
        /// therefore needs 79 bytes of room from index.
        /// </summary>
        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes(this.baudrate).CopyTo(buffer, index);
            index += 4;
            BitConverter.GetBytes(this.timeout).CopyTo(buffer, index);
            index += 2;
            buffer[index++] = (byte)this.device;
            buffer[index++] = (byte)this.flags;
            buffer[index++] = this.count;
            // The data area always takes 70 bytes whatever count holds, so 79 bytes are written.
            this.data.Resize(70).CopyTo(buffer, index);
            index += 70;

            return GetMaxByteSize();
        }

        public uint Baudrate { get => this.baudrate; set => this.baudrate = value; }
        public ushort Timeout { get => this.timeout; set => this.timeout = value; }
        public SerialControlDev Device { get => this.device; set => this.device = value; }
        public SerialControlFlag Flags { get => this.flags; set => this.flags = value; }
        public byte Count { get => this.count; set => this.count = value; }
        public byte[] Data { get => this.data; set => this.data = value; }

        /// <summary>
        /// Matches the size of the data area that Serialize writes, which is 79 minus the 9-byte
        /// header.
        /// </summary>
        public byte GetDataMaxItemsCount()
        {
            return 70;
        }
    }
}
