/*
 * Copies the COMMAND_INT fields to and from a fixed 35-byte layout in BitConverter byte order.
 * Seven 4-byte values fill offsets 0 to 27, the 2-byte command sits at 28, and five single bytes
 * take 30 to 34. Deserialize and Serialize share these offsets, so a serialized payload reads back
 * with the same fields. The enum fields are cast to their wire widths on the way out and cast back
 * with no check on the way in.
 */
namespace CameraControl
{
    using System;

    /// <summary>
    /// COMMAND_INT (75), 35 bytes: four float parameters, x and y as scaled integers, z, the
    /// command, then the byte fields.
    /// </summary>
    public class CommandIntPayload : IPayload
    {
        public float Param1 { get; set; }

        public float Param2 { get; set; }

        public float Param3 { get; set; }

        public float Param4 { get; set; }

        /// <summary>
        /// Kept as the raw 4-byte integer from offset 16; no scaling is applied in either
        /// direction.
        /// </summary>
        public int X { get; set; }

        public int Y { get; set; }

        public float Z { get; set; }

        /// <summary>
        /// Only two bytes go on the wire, so Serialize keeps the low 16 bits of the value.
        /// </summary>
        public Mav2CommonEnum.MavCmd Command { get; set; }

        public byte TargetSystem { get; set; }

        public byte TargetComponent { get; set; }

        /// <summary>
        /// Written as one byte, so only the low 8 bits of the frame value survive.
        /// </summary>
        public Mav2CommonEnum.MavFrame Frame { get; set; }

        public byte Current { get; set; }

        public byte Autocontinue { get; set; }

        public byte GetMaxByteSize() => 35;

        /// <summary>
        /// payloadSize is not checked, and all 35 bytes from offset are read, so the buffer must
        /// hold them.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.Param1 = BitConverter.ToSingle(buffer, offset);
            this.Param2 = BitConverter.ToSingle(buffer, offset + 4);
            this.Param3 = BitConverter.ToSingle(buffer, offset + 8);
            this.Param4 = BitConverter.ToSingle(buffer, offset + 12);
            this.X = BitConverter.ToInt32(buffer, offset + 16);
            this.Y = BitConverter.ToInt32(buffer, offset + 20);
            this.Z = BitConverter.ToSingle(buffer, offset + 24);
            this.Command = (Mav2CommonEnum.MavCmd)BitConverter.ToUInt16(buffer, offset + 28);
            this.TargetSystem = buffer[offset + 30];
            this.TargetComponent = buffer[offset + 31];
            this.Frame = (Mav2CommonEnum.MavFrame)buffer[offset + 32];
            this.Current = buffer[offset + 33];
            this.Autocontinue = buffer[offset + 34];
        }

        /// <summary>
        /// Writes all 35 bytes from index and returns 35, so the buffer needs room up to index +
        /// 34.
        /// </summary>
        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes(this.Param1).CopyTo(buffer, index);
            BitConverter.GetBytes(this.Param2).CopyTo(buffer, index + 4);
            BitConverter.GetBytes(this.Param3).CopyTo(buffer, index + 8);
            BitConverter.GetBytes(this.Param4).CopyTo(buffer, index + 12);
            BitConverter.GetBytes(this.X).CopyTo(buffer, index + 16);
            BitConverter.GetBytes(this.Y).CopyTo(buffer, index + 20);
            BitConverter.GetBytes(this.Z).CopyTo(buffer, index + 24);
            BitConverter.GetBytes((ushort)this.Command).CopyTo(buffer, index + 28);
            buffer[index + 30] = this.TargetSystem;
            buffer[index + 31] = this.TargetComponent;
            buffer[index + 32] = (byte)this.Frame;
            buffer[index + 33] = this.Current;
            buffer[index + 34] = this.Autocontinue;
            return 35;
        }
    }
}
