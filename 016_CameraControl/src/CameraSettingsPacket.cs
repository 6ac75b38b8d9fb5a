using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

//THIS FILE IS AUTO GENERATED, DO NOT MODIFY

namespace CameraControl
{
    /// <summary>
    /// Camera Settings packet from Camera.
    /// </summary>
    /// <remarks>
    /// This is the generated v2 packet class.
    /// </remarks>
    public class CameraSettingsPacket : PacketV2<CameraSettingsPayload>
    {
        /// <summary>
        /// PacketMessageId
        /// </summary>
        public const int PacketMessageId = 260;

        /// <summary>
        /// Gets MessageId
        /// </summary>
        public override int MessageId
        {
            // 260 identifies this message on the wire and must not collide with the other packet
            // ids.
            get { return PacketMessageId; }
        }

        /// <summary> Generated extra crc for this mesage </summary>
        public override byte GetCrcEtra()
        {
            // This byte is mixed into the checksum and must match the value the other end uses for
            // message 260.
            return 146;
        }

        private CameraSettingsPayload _Payload;
        /// <summary> 
        /// Gets or sets the Playload.
        /// </summary>
        public override CameraSettingsPayload Payload 
        {
            get { return _Payload; }
            set { _Payload = value; }
        }

        /// <summary>MAVLink2 Message Name.</summary>
        public override string Name
        {
            get { return "CAMERA_SETTINGS"; }
        }
    }

    /// <summary>
    /// Camera Settings packet from Camera.
    /// </summary>
    /// <remarks>
    /// THIS FILE IS AUTO GENERATED, DO NOT MODIFY
    /// Settings of a camera.
    /// </remarks>
    public class CameraSettingsPayload : IPayload
    {
        private uint _TimeBootMs;
        private Mav2CommonEnum.CameraMode _ModeId;
        private float _Zoomlevel;
        private float _Focuslevel;
        /// <summary>
        /// Gets serialized maximum size of this payload.
        /// </summary>
        public byte GetMaxByteSize()
        {
    		// This is the buffer size to reserve for this payload.
    		return 13;
        }

        /// <summary>
        /// Deserializes the specified buffer into an instance of CameraSettingsPayload.
        /// </summary>
        /// <param name="buffer">Input Buffer.</param>
        /// <param name="offset">Offset.</param>
        /// <param name="payloadSize">Size of the payload.</param>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            // The layout is 4 bytes of time, 1 byte of mode, then two 4-byte floats at offsets 5
            // and 9, which makes 13 bytes in all. The order must match Serialize.
            this._TimeBootMs = BitConverter.ToUInt32(buffer, offset);
            offset += 4;
            // The mode travels as a single byte, so only its low 8 bits survive the cast.
            this._ModeId = (Mav2CommonEnum.CameraMode)buffer[offset++];
            this._Zoomlevel = System.BitConverter.ToSingle(buffer, offset);
            offset += 4;
            this._Focuslevel = System.BitConverter.ToSingle(buffer, offset);
            offset += 4;
        }

        /// <summary>
        /// Serializes the current instance of CameraSettingsPayload.
        /// </summary>
        /// <param name="buffer">Buffer.</param>
        /// <param name="index">Index.</param>
        public int Serialize(byte[] buffer, int index)
        {
            // BitConverter writes in host byte order, so both ends must agree on that order.
            BitConverter.GetBytes(TimeBootMs).CopyTo(buffer, index);
            index += 4;
            buffer[index++] = (byte)ModeId;
            BitConverter.GetBytes(Zoomlevel).CopyTo(buffer, index);
            index += 4;
            BitConverter.GetBytes(Focuslevel).CopyTo(buffer, index);
            index += 4;
            // 13 bytes written, the same as GetMaxByteSize.
            return this.GetMaxByteSize();
        }

        /// <summary>Timestamp (time since system boot).</summary>
        public uint TimeBootMs
        {
            get { return _TimeBootMs; }
            set { _TimeBootMs = value; }
        }

        /// <summary>Camera mode (CAMERA_MODE_PHOTO, CAMERA_MODE_VIDEO).</summary>
        /// <remarks>BitmaskType:(CAMERA_MODE)</remarks>
        public Mav2CommonEnum.CameraMode ModeId
        {
            get { return _ModeId; }
            set { _ModeId = value; }
        }

        /// <summary>Zoom's absolute focal length in mm.</summary>
        public float Zoomlevel
        {
            get { return _Zoomlevel; }
            set { _Zoomlevel = value; }
        }

        /// <summary>Focus Logarithmic Scale, range 0.0 to 1.0.</summary>
        public float Focuslevel
        {
            get { return _Focuslevel; }
            set { _Focuslevel = value; }
        }
    }
}
