/*
 * Holds a six-byte record: a 16-bit rate at offset 0, followed by four single bytes for target
 * system, target component, stream id and start/stop. Deserialize and Serialize share these fixed
 * offsets, so a value written by one is read back unchanged by the other on the same host.
 */
namespace CameraControl
{
    using System.Runtime.CompilerServices;

    public class RequestDataStreamPayload : IPayload
    {
        /// <summary>
        /// The only multi-byte field, placed first at bytes 0 and 1. The four byte fields follow at
        /// offsets 2 through 5.
        /// </summary>
        private ushort reqMessageRate;

        private byte targetSystem;

        private byte targetComponent;

        private byte reqStreamId;

        private byte startStop;

        public byte GetMaxByteSize()
        {
            return 6;
        }

        /// <summary>
        /// Ignores payloadSize and always reads six bytes. The buffer needs offset + 6 bytes or an
        /// exception is thrown, and fields read before the failure keep their new values.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            // Byte order follows the host through BitConverter, as it does in Serialize.
            this.reqMessageRate = System.BitConverter.ToUInt16(buffer, offset);
            this.targetSystem = buffer[offset + 2];
            this.targetComponent = buffer[offset + 3];
            this.reqStreamId = buffer[offset + 4];
            this.startStop = buffer[offset + 5];
        }

        /// <summary>
        /// No bounds check here; the caller's array must have room for index + 6 bytes.
        /// </summary>
        public int Serialize(byte[] buffer, int index)
        {
            System.BitConverter.GetBytes(this.reqMessageRate).CopyTo(buffer, index);
            buffer[index + 2] = this.targetSystem;
            buffer[index + 3] = this.targetComponent;
            buffer[index + 4] = this.reqStreamId;
            buffer[index + 5] = this.startStop;
            // Equals GetMaxByteSize: 2 + 4 × 1 = 6 bytes written.
            return 6;
        }

        public ushort ReqMessageRate
        {
            get
            {
                return this.reqMessageRate;
            }

            set
            {
                this.reqMessageRate = value;
            }
        }

        public byte TargetSystem
        {
            get
            {
                return this.targetSystem;
            }

            set
            {
                this.targetSystem = value;
            }
        }

        public byte TargetComponent
        {
            get
            {
                return this.targetComponent;
            }

            set
            {
                this.targetComponent = value;
            }
        }

        public byte ReqStreamId
        {
            get
            {
                return this.reqStreamId;
            }

            set
            {
                this.reqStreamId = value;
            }
        }

        public byte StartStop
        {
            get
            {
                return this.startStop;
            }

            set
            {
                this.startStop = value;
            }
        }

        /// <summary>
        /// Fields start at zero, so an unset instance serializes to six zero bytes.
        /// </summary>
        public RequestDataStreamPayload()
        {
        }
    }
}
