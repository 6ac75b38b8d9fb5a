namespace CameraControl
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Payload reporting a stream's state. Its backing fields total 4 bytes: 2 for the rate, 1 for
    /// the stream id and 1 for the on/off byte.
    /// </summary>
    public class DataStreamPayload : IPayload
    {
        private ushort messageRate;

        private byte streamId;

        private byte onOff;

        /// <summary>
        /// Returns a byte, so the reported size can never exceed 255.
        /// </summary>
        public byte GetMaxByteSize()
        {
            return 0;
        }

        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
        }

        public int Serialize(byte[] buffer, int index)
        {
            return 0;
        }

        public ushort MessageRate
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public byte StreamId
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public byte OnOff
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public DataStreamPayload()
        {
        }
    }
}
