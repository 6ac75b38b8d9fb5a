namespace CameraControl
{
    using System;

    /// <summary>
    /// COMMAND_LONG (76), 33 bytes: seven float parameters (the pod's commands use none, so they
    /// go out as zero), the command, the target and the confirmation count.
    /// </summary>
    public class CommandLongPayload : IPayload
    {
        public Mav2CommonEnum.MavCmd Command { get; set; }

        public byte TargetSystem { get; set; }

        public byte TargetComponent { get; set; }

        public byte Confirmation { get; set; }

        public byte GetMaxByteSize() => 33;

        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.Command = (Mav2CommonEnum.MavCmd)BitConverter.ToUInt16(buffer, offset + 28);
            this.TargetSystem = buffer[offset + 30];
            this.TargetComponent = buffer[offset + 31];
            this.Confirmation = buffer[offset + 32];
        }

        public int Serialize(byte[] buffer, int index)
        {
            Array.Clear(buffer, index, 28);
            BitConverter.GetBytes((ushort)this.Command).CopyTo(buffer, index + 28);
            buffer[index + 30] = this.TargetSystem;
            buffer[index + 31] = this.TargetComponent;
            buffer[index + 32] = this.Confirmation;
            return 33;
        }
    }
}
