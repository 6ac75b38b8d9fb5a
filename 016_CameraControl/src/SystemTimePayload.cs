/*
 * Defines the SYSTEM_TIME message with id 2 as a packet type holding one SystemTimePayload. The
 * payload maps 12 bytes to an eight-byte TimeUnixUsec at offset 0 and a four-byte TimeBootMs at
 * offset 8. Serialize returns 12, matching GetMaxByteSize, and both directions use BitConverter's
 * host byte order.
 */
namespace CameraControl
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    public class SystemTimePacket : PacketV2<SystemTimePayload>
    {
        public const int PacketMessageId = 2;
        public override int MessageId
        {
            get
            {
                return 2;
            }
        }

        private SystemTimePayload payload;

        public override byte GetCrcEtra()
        {
            return 137;
        }

        public override SystemTimePayload Payload
        {
            get
            {
                return this.payload;
            }

            set
            {
                this.payload = value;
            }
        }

        public override string Name
        {
            get
            {
                return "SYSTEM_TIME";
            }
        }
    }
  
    public class SystemTimePayload : IPayload
    {
        private ulong timeUnixUsec;
        private uint timeBootMs;
        
        public byte GetMaxByteSize() => 12;
        
        /// <summary>
        /// payloadSize is ignored, so the buffer needs offset + 12 bytes. For example, with offset
        /// 6, TimeBootMs is read from bytes 14 to 17.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.TimeUnixUsec = BitConverter.ToUInt64(buffer, offset + 0);
            this.TimeBootMs = BitConverter.ToUInt32(buffer, offset + 8);
        }
        
        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes((ulong) this.TimeUnixUsec).CopyTo(buffer, 0 + index); // 8
            BitConverter.GetBytes((uint) this.TimeBootMs).CopyTo(buffer, 8 + index); // 12

            return 12;
        }

        public ulong TimeUnixUsec
        {
            get
            {
                return this.timeUnixUsec;
            }

            set
            {
                this.timeUnixUsec = value;
            }
        }

        /// <summary>
        /// Stored after the eight-byte field, so its offset is 8 in both Deserialize and Serialize.
        /// </summary>
        public uint TimeBootMs
        {
            get
            {
                return this.timeBootMs;
            }

            set
            {
                this.timeBootMs = value;
            }
        }
    }
}
