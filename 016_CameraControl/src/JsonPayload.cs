namespace CameraControl
{
    using System;
    using System.Text;

    /// <summary>
    /// The camera pod's JSON command (custom message 161), up to 255 bytes: the command, the
    /// target, then the JSON text in ASCII, zero-padded to 251 bytes.
    /// </summary>
    public class JsonPayload : IPayload
    {
        private const int JsonByteSize = 251;

        public Mav2CommonEnum.MavCmd Command { get; set; }

        public int TargetSystem { get; set; }

        public int TargetComponent { get; set; }

        /// <summary>
        /// The JSON text, e.g. {"cmd":"find version"}; text past 251 bytes is cut.
        /// </summary>
        public string RawJsonBytes { get; set; }

        public byte GetMaxByteSize() => 4 + JsonByteSize;

        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.Command = (Mav2CommonEnum.MavCmd)BitConverter.ToUInt16(buffer, offset);
            this.TargetSystem = buffer[offset + 2];
            this.TargetComponent = buffer[offset + 3];
            this.RawJsonBytes = Encoding.ASCII.GetString(buffer, offset + 4, JsonByteSize).TrimEnd('\0');
        }

        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes((ushort)this.Command).CopyTo(buffer, index);
            buffer[index + 2] = (byte)this.TargetSystem;
            buffer[index + 3] = (byte)this.TargetComponent;
            Encoding.ASCII.GetBytes(this.RawJsonBytes ?? "").Resize(JsonByteSize).CopyTo(buffer, index + 4);
            return 4 + JsonByteSize;
        }
    }
}
