using System;

namespace CameraControl
{
    /// <summary>MAVLink UAV_STATUE packet (msg id 150)</summary>
    /// <remarks>
    /// Uav Statuwe information.
    /// </remarks>
    public class UavStatuePacket : PacketV2<UavStatuePayload>
    {
        public const int PacketMessageId = 150;
        /// <summary>
        /// The payload starts as an empty instance, so Payload is not null unless it is set to
        /// null.
        /// </summary>
        private UavStatuePayload payLoad = new UavStatuePayload();

        public override int MessageId => PacketMessageId;

        /// <summary>
        /// The CRC extra byte is mixed into the MAVLink checksum; sender and receiver must use the
        /// same value, or packets with id 150 fail the check.
        /// </summary>
        public override byte GetCrcEtra()
        {
            return 186;
        }

        public override UavStatuePayload Payload
        {
            get => payLoad;
            set => payLoad = value;
        }

        public override string Name => "UAV_STATUE";
    }


    /// <summary>MAV payload</summary>
    public class UavStatuePayload : IPayload
    {

        // Field Name: height Type: uint64_t
        // Height
        private ulong height;

        // Field Name: gyro_x Type: float
        // X gyro rate
        private float gyroX;

        // Field Name: gyro_y Type: float
        // Y gyro rate
        private float gyroY;

        // Field Name: gyro_z Type: float
        // Z gyro rate
        private float gyroZ;

        // Field Name: vel_x Type: float
        // Velocity x in NED
        private float velocityX;

        // Field Name: vel_y Type: float
        // Velocity y in NED
        private float velocityY;

        // Field Name: vel_z Type: float
        // Velocity z in NED
        private float velocityZ;
        // Field Name: id Type: char[64]
        // UAV ID message
        private byte[] id;

        public byte GetMaxByteSize()
        {
            return 96;
        }

        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            // 8 bytes of height, six 4-byte floats and the 64-byte id make 96 bytes. Shorter
            // payloads are zero-padded, so a 32-byte payload gives an all-zero id. The payload is
            // copied to the start of a new buffer unless it already starts at 0.
            if (payloadSize < 96 || offset != 0)
            {
                var newBuffer = new byte[96];
                Array.Copy(buffer, offset, newBuffer, 0, Math.Min(payloadSize, 96));
                buffer = newBuffer;
            }
            height = BitConverter.ToUInt64(buffer, 0);
            gyroX = BitConverter.ToSingle(buffer, 8);
            gyroY = BitConverter.ToSingle(buffer, 12);
            gyroZ = BitConverter.ToSingle(buffer, 16);
            velocityX = BitConverter.ToSingle(buffer, 20);
            velocityY = BitConverter.ToSingle(buffer, 24);
            velocityZ = BitConverter.ToSingle(buffer, 28);
            // A new array is made on each call, so an Id array taken earlier keeps its old
            // contents.
            id = new byte[64];
            Array.Copy(buffer, 32, id, 0, 64);
        }

        /// <summary>
        /// id is null on a new instance and must hold at least 64 bytes before this runs, or
        /// Array.Copy throws; buffer needs index + 96 bytes.
        /// </summary>
        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes(height).CopyTo(buffer, index);
            BitConverter.GetBytes(gyroX).CopyTo(buffer, index + 8);
            BitConverter.GetBytes(gyroY).CopyTo(buffer, index + 12);
            BitConverter.GetBytes(gyroZ).CopyTo(buffer, index + 16);
            BitConverter.GetBytes(velocityX).CopyTo(buffer, index + 20);
            BitConverter.GetBytes(velocityY).CopyTo(buffer, index + 24);
            BitConverter.GetBytes(velocityZ).CopyTo(buffer, index + 28);
            Array.Copy(id, 0, buffer, index + 32, 64);
            return 96;
        }

        #region Properties

        /// <summary>Height</summary>
        public ulong Height { get => height; set => height = value; }
        /// <summary>X gyro rate</summary>
        public float GyroX { get => gyroX; set => gyroX = value; }
        /// <summary>Y gyro rate</summary>
        public float GyroY { get => gyroY; set => gyroY = value; }
        /// <summary>Z gyro rate</summary>
        public float GyroZ { get => gyroZ; set => gyroZ = value; }
        /// <summary>Velocity x in NED</summary>
        public float VelocityX { get => velocityX; set => velocityX = value; }
        /// <summary>Velocity y in NED</summary>
        public float VelocityY { get => velocityY; set => velocityY = value; }
        /// <summary>Velocity z in NED</summary>
        public float VelocityZ { get => velocityZ; set => velocityZ = value; }
        ///<summary>UAV ID message</summary>  
        public byte[] Id { get => id; set => id = value; }

        /// <summary>
        /// This matches the fixed 64-byte id copy in Deserialize and Serialize.
        /// </summary>
        public byte GetIdMaxItemsCount() => 64;
        #endregion
    }
}
