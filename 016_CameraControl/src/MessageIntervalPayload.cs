
namespace CameraControl
{
    /// <summary>
    /// This interface enables the requestion of the interval between two messages of a particular message ID.
    ///             This interface replaces DATA_STREAM, which is now deprecated. Interface modeled after ISBD link
    ///             reflection protocol.
    /// </summary>
    public class MessageIntervalPayload : IPayload
    {
        private int _intervalUs;


        /// <summary>
        /// The interval between two messages. A value of -1 indicates this stream is disabled,
        ///                 0 indicates it is not available, > 0 indicates the interval at which it is sent.
        /// </summary>
        public int IntervalUs
        {
            get { return _intervalUs; }
            set { _intervalUs = value; }
        }
        private ushort _messageId;

        /// <summary>
        /// The ID of the requested MAVLink
        ///                 message. v1.0 is limited to 254 messages.
        /// </summary>
        public ushort MessageId
        {
            get { return _messageId; }
            set { _messageId = value; }
        }
        /// <summary>
        /// Max Size of byte that this payload could have
        /// </summary>
        /// <returns>The size</returns>
        public byte GetMaxByteSize()
        {
            // 4 bytes for the interval plus 2 for the message ID. Deserialize pads shorter input
            // up to this size.
            return 6;
        }

        /// <summary>
        /// De-Serialize the payload instance from the given inputted bytes
        /// </summary>
        /// <param name="buffer">The bytes buffer of this instance</param>
        /// <param name="offset">The start offset that this parse should start</param>
        /// <param name="payloadSize">The size of payload</param>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            var byteObj = new ByteData(buffer);
            var len = 0;

            // A payload shorter than 6 bytes is copied into a zeroed 6-byte buffer, so fields past
            // payloadSize read as zero. payloadSize must fit both the bytes left after offset and
            // the 6-byte copy, or Array.Copy throws.
            if (payloadSize < GetMaxByteSize())
            {
                byte[] newBuffer = new byte[GetMaxByteSize()];
                System.Array.Copy(buffer, offset, newBuffer, 0, payloadSize);
                byteObj = new ByteData(newBuffer);
            }
            else
                len = offset;

            // len stays 0 on the padded path, because that copy starts at the payload's first
            // byte.
            _intervalUs = (int)byteObj.GetInt32(len);
            len += sizeof(int);
            _messageId = (ushort)byteObj.GetUInt16(len);
            len += sizeof(ushort);

        }

        /// <summary>
        /// Serialize the payload instance into the buffer, given from the start index
        /// </summary>
        /// <param name="buffer">The target buffer</param>
        /// <param name="index">The start index to write</param>
        /// <returns>Actual written bytes size</returns>
        public int Serialize(byte[] buffer, int index)
        {
            var byteObj = new ByteData(buffer);
            var len = 0;

            // Wire order is the 32-bit interval, then the 16-bit ID. Deserialize reads in this
            // same order, so change both together.
            byteObj.WriteInt32(index + len, _intervalUs);
            len += sizeof(int);
            byteObj.WriteUInt16(index + len, (ushort)_messageId);
            len += sizeof(ushort);

            return len;
        }
    }
}
