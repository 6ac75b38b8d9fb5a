namespace CameraControl
{
    /// <summary>
    /// TimeUsec is an unsigned 64-bit value and Seq an unsigned 32-bit counter. Neither property
    /// checks or converts what it is given.
    /// </summary>
    public class CameraTriggerPayload : IPayload
    {
        private ulong timeUsec;

        private uint seq;

        public byte GetMaxByteSize() => 0;

        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
        }

        public int Serialize(byte[] buffer, int index) => 0;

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
