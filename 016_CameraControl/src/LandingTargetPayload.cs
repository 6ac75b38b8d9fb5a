using System;

namespace CameraControl
{
    /// <summary>MAVLink LANDING_TARGET packet (msg id 149)</summary>
    /// <remarks>
    /// The location of a landing target. See: https://mavlink.io/en/services/landing_target.html
    /// </remarks>                                                                            
    public class LandingTargetPayload : IPayload
    {
        // Timestamp (micros since boot or Unix epoch)
        private ulong timeUsec;

        // Field Name: angle_x Type: float
        // X-axis angular offset of the target from the center of the image
        private float angleX;

        // Field Name: angle_y Type: float
        // Y-axis angular offset of the target from the center of the image
        private float angleY;

        // Field Name: distance Type: float
        // Distance to the target from the vehicle
        private float distance;

        // Field Name: size_x Type: float
        // Size in radians of target along x-axis
        private float sizeX;

        // Field Name: size_y Type: float
        // Size in radians of target along y-axis
        private float sizeY;

        // Field Name: target_num Type: uint8_t
        // The ID of the target if multiple targets are present
        private byte targetNum;

        // Field Name: frame Type: MAV_FRAME
        // MAV_FRAME enum specifying the whether the following feilds are earth-frame, body-frame, etc.
        private Mav2CommonEnum.MavFrame frame;

        // Field Name: x Type: float
        // X Position of the landing target on MAV_FRAME
        private float x;

        // Field Name: y Type: float
        // Y Position of the landing target on MAV_FRAME
        private float y;

        // Field Name: z Type: float
        // Z Position of the landing target on MAV_FRAME
        private float z;

        // Field Name: q Type: float[4]
        // Quaternion of landing target orientation (w, x, y, z order, zero-rotation is 1, 0, 0, 0)
        private readonly float[] q = new float[4];

        // Field Name: type Type: LANDING_TARGET_TYPE
        // LANDING_TARGET_TYPE enum specifying the type of landing target
        private Mav2CommonEnum.LandingTargetType type;

        // Field Name: position_valid Type: uint8_t
        // Boolean indicating whether the position fields (x, y, z, q, type) contain valid target position information (valid: 1, invalid: 0). Default is 0 (invalid).
        private byte positionValid;

        public byte GetMaxByteSize()
        {
            return 60;
        }

        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            // The payload is copied into a zeroed 60-byte buffer (unless it already starts at 0 with
            // all 60 bytes), so the fields past the received bytes read as zero instead of running
            // off the end. For example, a 40-byte payload leaves the last two bytes of z, all of
            // q, type and positionValid at zero.
            if (payloadSize < 60 || offset != 0)
            {
                var newBuffer = new byte[60];
                Array.Copy(buffer, offset, newBuffer, 0, Math.Min(payloadSize, 60));
                buffer = newBuffer;
            }

            // The layout is an 8-byte timestamp, five 4-byte floats, two single bytes, three
            // floats, four quaternion floats, then two bytes, 60 bytes in all.
            timeUsec = BitConverter.ToUInt64(buffer, 0);
            angleX = BitConverter.ToSingle(buffer, 8);
            angleY = BitConverter.ToSingle(buffer, 12);
            distance = BitConverter.ToSingle(buffer, 16);
            sizeX = BitConverter.ToSingle(buffer, 20);
            sizeY = BitConverter.ToSingle(buffer, 24);
            targetNum = buffer[28];
            // The byte is cast without a range check, so an unknown frame number gives an enum
            // value with no named member; the same applies to type below.
            frame = (Mav2CommonEnum.MavFrame)buffer[29];
            // x, y and z start at byte 30, right after the two single bytes, so they sit off
            // 4-byte boundaries; BitConverter reads from any offset.
            x = BitConverter.ToSingle(buffer, 30);
            y = BitConverter.ToSingle(buffer, 34);
            z = BitConverter.ToSingle(buffer, 38);
            for (var i = 0; i < 4; i++)
            {
                // Components are read in w, x, y, z order, at bytes 42, 46, 50 and 54.
                q[i] = BitConverter.ToSingle(buffer, 42 + i * 4);
            }

            type = (Mav2CommonEnum.LandingTargetType)buffer[58];
            positionValid = buffer[59];
        }

        /// <summary>
        /// Writes the same layout as Deserialize, starting at index; buffer must hold at least
        /// index + 60 bytes, or the writes throw.
        /// </summary>
        public int Serialize(byte[] buffer, int index)
        {
            // BitConverter writes in the host's byte order, which must match the order the reader
            // expects.
            BitConverter.GetBytes(timeUsec).CopyTo(buffer, index);
            BitConverter.GetBytes(angleX).CopyTo(buffer, index + 8);
            BitConverter.GetBytes(angleY).CopyTo(buffer, index + 12);
            BitConverter.GetBytes(distance).CopyTo(buffer, index + 16);
            BitConverter.GetBytes(sizeX).CopyTo(buffer, index + 20);
            BitConverter.GetBytes(sizeY).CopyTo(buffer, index + 24);
            buffer[index + 28] = targetNum;
            buffer[index + 29] = (byte)frame;
            BitConverter.GetBytes(x).CopyTo(buffer, index + 30);
            BitConverter.GetBytes(y).CopyTo(buffer, index + 34);
            BitConverter.GetBytes(z).CopyTo(buffer, index + 38);
            for (var i = 0; i < 4; i++)
            {
                BitConverter.GetBytes(q[i]).CopyTo(buffer, index + 42 + i * 4);
            }
            buffer[index + 58] = (byte)type;
            buffer[index + 59] = positionValid;
            return 60;
        }

        #region Properties

        /// <summary>Timestamp (micros since boot or Unix epoch)</summary>
        public ulong TimeUsec { get => timeUsec; set => timeUsec = value; }
        /// <summary>X-axis angular offset of the target from the center of the image</summary>
        public float AngleX { get => angleX; set => angleX = value; }
        /// <summary>Y-axis angular offset of the target from the center of the image</summary>
        public float AngleY { get => angleY; set => angleY = value; }
        /// <summary>Distance to the target from the vehicle</summary>
        public float Distance { get => distance; set => distance = value; }
        /// <summary>Size in radians of target along x-axis</summary>
        public float SizeX { get => sizeX; set => sizeX = value; }
        /// <summary>Size in radians of target along y-axis</summary>
        public float SizeY { get => sizeY; set => sizeY = value; }
        /// <summary>The ID of the target if multiple targets are present</summary>
        public byte TargetNum { get => targetNum; set => targetNum = value; }
        /// <summary>MAV_FRAME enum specifying the whether the following feilds are earth-frame, body-frame, etc.</summary>
        public Mav2CommonEnum.MavFrame Frame { get => frame; set => frame = value; }
        /// <summary>X Position of the landing target on MAV_FRAME</summary>
        public float X { get => x; set => x = value; }
        /// <summary>Y Position of the landing target on MAV_FRAME</summary>
        public float Y { get => y; set => y = value; }
        /// <summary>Z Position of the landing target on MAV_FRAME</summary>
        public float Z { get => z; set => z = value; }
        /// <summary>Quaternion of landing target orientation (w, x, y, z order, zero-rotation is 1, 0, 0, 0)</summary>
        public float[] Q => q;
        /// <summary>LANDING_TARGET_TYPE enum specifying the type of landing target</summary>
        public Mav2CommonEnum.LandingTargetType Type { get => type; set => type = value; }
        /// <summary>Boolean indicating whether the position fields (x, y, z, q, type) contain valid target position information (valid: 1, invalid: 0). Default is 0 (invalid).</summary>
        public byte PositionValid { get => positionValid; set => positionValid = value; }

        #endregion
    }
}
