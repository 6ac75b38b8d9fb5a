/*
 * Holds two signed 64-bit values and copies them to and from a fixed 16-byte block. tc1 sits at
 * offset 0 and ts1 at offset 8, both in host byte order through BitConverter.
 */
namespace CameraControl
{
    public class TimesyncPayload : IPayload
    {
        private long tc1;

        private long ts1;

        public byte GetMaxByteSize() => 16;

        /// <summary>
        /// payloadSize is not consulted: 16 bytes are read from offset every time. A shorter buffer
        /// makes BitConverter throw, possibly after tc1 has already been replaced.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.tc1 = System.BitConverter.ToInt64(buffer, offset);
            this.ts1 = System.BitConverter.ToInt64(buffer, offset + 8);
        }

        public int Serialize(byte[] buffer, int index)
        {
            System.BitConverter.GetBytes(this.tc1).CopyTo(buffer, index);
            System.BitConverter.GetBytes(this.ts1).CopyTo(buffer, index + 8);
            // Returns the fixed count written, equal to GetMaxByteSize. The caller needs 16 free
            // bytes from index, or CopyTo throws.
            return 16;
        }

        public long Tc1
        {
            get
            {
                return this.tc1;
            }
            set
            {
                this.tc1 = value;
            }
        }

        public long Ts1
        {
            get
            {
                return this.ts1;
            }
            set
            {
                this.ts1 = value;
            }
        }
    }
}
