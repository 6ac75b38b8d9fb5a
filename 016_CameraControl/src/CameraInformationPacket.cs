using System;
using System.Collections.Generic;
using System.Text;

//THIS FILE IS AUTO GENERATED, DO NOT MODIFY

namespace CameraControl
{
    /// <summary>
    /// Reports type of camera.
    /// </summary>
    /// <remarks>
    /// This is the generated v2 packet class.
    /// </remarks>
    public class CameraInformationPacket : PacketV2<CameraInformationPayload>
    {
        /// <summary>
        /// PacketMessageId
        /// </summary>
        public const int PacketMessageId = 259;

        /// <summary>
        /// Gets MessageId
        /// </summary>
        public override int MessageId
        {
            get { return PacketMessageId; }
        }

        /// <summary> Generated extra crc for this mesage </summary>
        public override byte GetCrcEtra()
        {
            // This byte is mixed into the checksum and must match the value the other end uses for
            // message 259.
            return 92;
        }

        private CameraInformationPayload _Payload;
        /// <summary> 
        /// Gets or sets the Playload.
        /// </summary>
        public override CameraInformationPayload Payload
        {
            get { return _Payload; }
            set { _Payload = value; }
        }

        /// <summary>MAVLink2 Message Name.</summary>
        public override string Name
        {
            get { return "CAMERA_INFORMATION"; }
        }
    }

    /// <summary>
    /// Reports type of camera.
    /// </summary>
    /// <remarks>
    /// THIS FILE IS AUTO GENERATED, DO NOT MODIFY
    /// Information about a camera.
    /// </remarks>
    public class CameraInformationPayload : IPayload
    {
        private uint _TimeBootMs;
        private uint _FirmwareVersion;
        private float _FocalLength;

        private float _SensorSizeH;

        private float _SensorSizeV;
        private Mav2CommonEnum.CameraCapFlags _Flags;

        private ushort _ResolutionH;
        private ushort _ResolutionV;

        private ushort _CamDefinitionVersion;
        /// <summary>
        /// The vendor and model names are fixed 32-byte fields. They have no setter and are filled
        /// in place.
        /// </summary>
        private readonly byte[] _VendorName = new byte[32];
        private readonly byte[] _ModelName = new byte[32];
        private byte _LensId;

        private char[] _CamDefinitionUri;

        /// <summary>
        /// Gets serialized maximum size of this payload.
        /// </summary>
        public byte GetMaxByteSize()
        {
    		// This is an upper bound on the serialized size, used to size buffers.
    		return 235;
        }

        /// <summary>
        /// Deserializes the specified buffer into an instance of CameraInformationPayload.
        /// </summary>
        /// <param name="buffer">Input Buffer.</param>
        /// <param name="offset">Offset.</param>
        /// <param name="payloadSize">Size of the payload.</param>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            // The fields are read at fixed offsets in the same order that Serialize writes them.
            // Starting from 0, the fixed part takes 4+4+4+4+4+4+2+2+2+32+32+1 = 95 bytes, and the
            // URI text follows.
            this._TimeBootMs = BitConverter.ToUInt32(buffer, offset);
            offset += 4;
            this._FirmwareVersion = BitConverter.ToUInt32(buffer, offset);
            offset += 4;
            this._FocalLength = System.BitConverter.ToSingle(buffer, offset);
            offset += 4;
            this._SensorSizeH = System.BitConverter.ToSingle(buffer, offset);
            offset += 4;
            this._SensorSizeV = System.BitConverter.ToSingle(buffer, offset);
            offset += 4;
            // The flags travel as a 4-byte bitmap.
            this._Flags = (Mav2CommonEnum.CameraCapFlags)BitConverter.ToUInt32(buffer, offset);
            offset += 4;
            this._ResolutionH = BitConverter.ToUInt16(buffer, offset);
            offset += 2;
            this._ResolutionV = BitConverter.ToUInt16(buffer, offset);
            offset += 2;
            this._CamDefinitionVersion = BitConverter.ToUInt16(buffer, offset);
            offset += 2;
            // The bytes are copied into the existing 32-byte array, so callers holding VendorName
            // see the new contents.
            Array.Copy(buffer, offset, this._VendorName, 0, 32);
            offset += 32;
            Array.Copy(buffer, offset, this._ModelName, 0, 32);
            offset += 32;
            this._LensId = buffer[offset++];
            // The URI takes whatever bytes remain, capped by the buffer length. For example, with
            // payloadSize 100, the 95 fixed bytes leave 5 bytes to decode.
            var strLen = Math.Min(payloadSize - 95, buffer.Length - offset);
            // If the payload ends before the URI, the length is clamped to 0 and the URI becomes
            // empty.
            if (strLen < 0)
            {
                strLen = 0;
            }
            // Any zero padding after the text is decoded as '\0' characters and kept in the array.
            this._CamDefinitionUri = Encoding.UTF8.GetString(buffer, offset, strLen).ToCharArray();
        }

        /// <summary>
        /// Serializes the current instance of CameraInformationPayload.
        /// </summary>
        /// <param name="buffer">Buffer.</param>
        /// <param name="index">Index.</param>
        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes(TimeBootMs).CopyTo(buffer, index);
            index += 4;
            BitConverter.GetBytes(FirmwareVersion).CopyTo(buffer, index);
            index += 4;
            BitConverter.GetBytes(FocalLength).CopyTo(buffer, index);
            index += 4;
            BitConverter.GetBytes(SensorSizeH).CopyTo(buffer, index);
            index += 4;
            BitConverter.GetBytes(SensorSizeV).CopyTo(buffer, index);
            index += 4;
            BitConverter.GetBytes((uint)Flags).CopyTo(buffer, index);
            index += 4;
            BitConverter.GetBytes(ResolutionH).CopyTo(buffer, index);
            index += 2;
            BitConverter.GetBytes(ResolutionV).CopyTo(buffer, index);
            index += 2;
            BitConverter.GetBytes(CamDefinitionVersion).CopyTo(buffer, index);
            index += 2;
            // Both name arrays are always 32 bytes, so the layout stays fixed whatever text they
            // hold.
            Array.Copy(_VendorName, 0, buffer, index, 32);
            index += 32;
            Array.Copy(_ModelName, 0, buffer, index, 32);
            index += 32;
            buffer[index++] = LensId;
            // CamDefinitionUri must be set before serializing, because GetBytes rejects null and
            // the field starts out null.
            var strByteArray = Encoding.UTF8.GetBytes(CamDefinitionUri);
            // The URI field is 140 bytes: longer text is cut, shorter text zero-padded, so the buffer
            // must hold index plus 235 bytes.
            strByteArray.Resize(140).CopyTo(buffer, index);
            index += 140;
            // 95 fixed bytes and the 140-byte URI: 235 bytes written.
            return this.GetMaxByteSize();
        }

        /// <summary>Timestamp (time since system boot).</summary>
        public uint TimeBootMs
        {
            get { return _TimeBootMs; }
            set { _TimeBootMs = value; }
        }

        /// <summary>Version of the camera firmware, encoded as: 0xff : Dev, 0x00 : Alpha, 0x55 : Beta, 0x66 : Release, 0x77 : RC Last digit is the patch number e.g. 0x010302ff is v1.3.2 with a development version</summary>
        public uint FirmwareVersion
        {
            get { return _FirmwareVersion; }
            set { _FirmwareVersion = value; }
        }

        /// <summary>Focal length.</summary>
        public float FocalLength
        {
            get { return _FocalLength; }
            set { _FocalLength = value; }
        }

        /// <summary>Image sensor size horizontal.</summary>
        public float SensorSizeH
        {
            get { return _SensorSizeH; }
            set { _SensorSizeH = value; }
        }

        /// <summary>Image sensor size vertical.</summary>
        public float SensorSizeV
        {
            get { return _SensorSizeV; }
            set { _SensorSizeV = value; }
        }

        /// <summary>Bitmap of camera capability flags.</summary>
        /// <remarks>BitmaskType:(CAMERA_CAP_FLAGS)</remarks>
        public Mav2CommonEnum.CameraCapFlags Flags
        {
            get { return _Flags; }
            set { _Flags = value; }
        }

        /// <summary>Horizontal image resolution.</summary>
        public ushort ResolutionH
        {
            get { return _ResolutionH; }
            set { _ResolutionH = value; }
        }

        /// <summary>Vertical image resolution.</summary>
        public ushort ResolutionV
        {
            get { return _ResolutionV; }
            set { _ResolutionV = value; }
        }

        /// <summary>Camera definition version (iteration).</summary>
        public ushort CamDefinitionVersion
        {
            get { return _CamDefinitionVersion; }
            set { _CamDefinitionVersion = value; }
        }

        /// <summary>Name of the camera vendor.</summary>
        public byte[] VendorName
        {
            get { return _VendorName; }
        }

        /// <summary>Name of the camera model.</summary>
        public byte[] ModelName
        {
            get { return _ModelName; }
        }

        /// <summary>Reserved for a lens ID.</summary>
        public byte LensId
        {
            get { return _LensId; }
            set { _LensId = value; }
        }

        /// <summary>Camera definition URI (if any, otherwise only basic functions will be available).</summary>
        public char[] CamDefinitionUri
        {
            get { return _CamDefinitionUri; }
            set { _CamDefinitionUri = value; }
        }

        /// <summary>
        /// Returns the theoritical array size for /c itemsToGet.
        /// </summary>
        public byte GetCamDefinitionUriMaxItemsCount()
        { 
            return 89;
        }
    }
}
