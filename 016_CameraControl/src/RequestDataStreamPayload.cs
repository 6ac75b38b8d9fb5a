namespace CameraControl
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Payload asking a target to start or stop a stream at a given rate. Its backing fields total
    /// 6 bytes: 2 for the rate and 1 each for the four byte fields.
    /// </summary>
    public class RequestDataStreamPayload : IPayload
    {
        /// <summary>
        /// The rate is a ushort, so it can be at most 65535.
        /// </summary>
        private ushort reqMessageRate;

        /// <summary>
        /// Target system and target component are one byte each, allowing 256 values apiece.
        /// </summary>
        private byte targetSystem;

        private byte targetComponent;

        private byte reqStreamId;

        private byte startStop;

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

        public ushort ReqMessageRate
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public byte TargetSystem
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public byte TargetComponent
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public byte ReqStreamId
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public byte StartStop
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public RequestDataStreamPayload()
        {
        }
    }
}
