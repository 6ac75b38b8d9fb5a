namespace CameraControl
{
    using System;

    /// <summary>
    /// A MAVLink v2 message: the packet names its id, CRC extra and payload, and this base puts the
    /// payload into a frame and takes it out of one.
    /// </summary>
    public abstract class PacketV2<T> where T : IPayload, new()
    {
        /// <summary>
        /// The ids this ground station sends from (MainWindow's own system and component).
        /// </summary>
        private const byte SystemId = 255;
        private const byte ComponentId = 1;

        public abstract int MessageId { get; }

        public abstract byte GetCrcEtra();

        public abstract T Payload { get; set; }

        public abstract string Name { get; }

        /// <summary>
        /// Reads the payload that starts at buf[offset] and is size bytes long. A v2 sender drops
        /// trailing zero bytes, so the bytes are copied into a zeroed buffer of the full layout first.
        /// </summary>
        public void DecodePayload(byte[] buf, int offset, int size)
        {
            var payload = this.Payload == null ? new T() : this.Payload;
            var data = new byte[Math.Max(payload.GetMaxByteSize(), size)];
            Array.Copy(buf, offset, data, 0, Math.Min(size, buf.Length - offset));
            payload.Deserialize(data, 0, size);
            this.Payload = payload;
        }

        /// <summary>
        /// Builds the whole frame for payload: header, payload without its trailing zero bytes (at
        /// least one byte stays), and the CRC over both with this message's CRC extra.
        /// </summary>
        public byte[] EncoderPayload(T payload)
        {
            this.Payload = payload;
            var buffer = new byte[PacketV2Helper.PacketV2MaxSize];
            var size = payload.Serialize(buffer, PacketV2Helper.PaylodStartIndexInFrame);
            while (size > 1 && buffer[PacketV2Helper.PaylodStartIndexInFrame + size - 1] == 0)
            {
                size--;
            }
            PacketV2Helper.SetStx(buffer, 0);
            PacketV2Helper.SetPayloadSize(buffer, 0, (byte)size);
            PacketV2Helper.SetSequence(buffer, 0, PacketV2Helper.NextSequence());
            PacketV2Helper.SetSystemId(buffer, 0, SystemId);
            PacketV2Helper.SetComponenId(buffer, 0, ComponentId);
            PacketV2Helper.SetMessageId(buffer, 0, this.MessageId);
            PacketV2Helper.SetCrc(buffer, 0, this.GetCrcEtra());
            var frame = new byte[PacketV2Helper.PacketV2FrameSize + size];
            Array.Copy(buffer, frame, frame.Length);
            return frame;
        }
    }
}
