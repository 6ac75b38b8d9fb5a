/*
 * Maps COMMAND_ACK's 3 bytes to two enum fields: a 2-byte command at offset 0, then a 1-byte
 * result at offset 2.
 */
namespace CameraControl
{
    using System;

    /// <summary>
    /// COMMAND_ACK (77): the command answered and its result, 3 bytes.
    /// </summary>
    public class CommandAckPayload : IPayload
    {
        public Mav2CommonEnum.MavCmd Command { get; set; }

        public Mav2CommonEnum.MavResult Result { get; set; }

        public byte GetMaxByteSize() => 3;

        /// <summary>
        /// The casts do no range check, so an unknown code becomes an unnamed enum value, and
        /// payloadSize is not used.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.Command = (Mav2CommonEnum.MavCmd)BitConverter.ToUInt16(buffer, offset);
            this.Result = (Mav2CommonEnum.MavResult)buffer[offset + 2];
        }

        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes((ushort)this.Command).CopyTo(buffer, index);
            buffer[index + 2] = (byte)this.Result;
            return 3;
        }
    }
}
