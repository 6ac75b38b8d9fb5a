/*
 * Holds one unsigned 64-bit value and one unsigned 32-bit value, and copies them to and from a
 * fixed 12-byte block. The 64-bit value sits at offset 0 and the 32-bit value at offset 8, in host
 * byte order through BitConverter.
 */
namespace CameraControl
{
    public class CameraTriggerPayload : IPayload
    {
        private ulong timeUsec;

        private uint seq;

        public byte GetMaxByteSize() => 12;

        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.timeUsec = System.BitConverter.ToUInt64(buffer, offset);
            this.seq = System.BitConverter.ToUInt32(buffer, offset + 8);
        }

        public int Serialize(byte[] buffer, int index)
        {
            System.BitConverter.GetBytes(this.timeUsec).CopyTo(buffer, index);
            System.BitConverter.GetBytes(this.seq).CopyTo(buffer, index + 8);
            // Returns the fixed count of bytes written, the same 12 that GetMaxByteSize reports.
            return 12;
        }

        public ulong TimeUsec
        {
            get
            {
                return this.timeUsec;
            }
            set
            {
                this.timeUsec = value;
            }
        }

        public uint Seq
        {
            get
            {
                return this.seq;
            }
            set
            {
                this.seq = value;
            }
        }
    }
}
