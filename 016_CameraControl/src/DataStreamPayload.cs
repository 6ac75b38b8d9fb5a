/*
 * Holds a four-byte record and copies it to and from a byte array at a position the caller gives.
 * The record is a 16-bit rate at offset 0, then a stream id byte and an on/off byte.
 */
namespace CameraControl
{
    using System.Runtime.CompilerServices;

    public class DataStreamPayload : IPayload
    {
        private ushort messageRate;

        private byte streamId;

        private byte onOff;

        public byte GetMaxByteSize()
        {
            return 4;
        }

        /// <summary>
        /// payloadSize is never read, so the buffer must hold at least offset + 4 bytes or an
        /// exception is thrown.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            // BitConverter uses the host's byte order, and Serialize uses the same call, so a
            // round trip on one machine gives back the same value.
            this.messageRate = System.BitConverter.ToUInt16(buffer, offset);
            this.streamId = buffer[offset + 2];
            this.onOff = buffer[offset + 3];
        }

        public int Serialize(byte[] buffer, int index)
        {
            System.BitConverter.GetBytes(this.messageRate).CopyTo(buffer, index);
            buffer[index + 2] = this.streamId;
            buffer[index + 3] = this.onOff;
            // Returns the number of bytes written, which equals GetMaxByteSize, so the caller can
            // move its index forward by this amount.
            return 4;
        }

        public ushort MessageRate
        {
            get
            {
                return this.messageRate;
            }

            set
            {
                this.messageRate = value;
            }
        }

        public byte StreamId
        {
            get
            {
                return this.streamId;
            }

            set
            {
                this.streamId = value;
            }
        }

        public byte OnOff
        {
            get
            {
                return this.onOff;
            }

            set
            {
                this.onOff = value;
            }
        }

        public DataStreamPayload()
        {
        }
    }
}
