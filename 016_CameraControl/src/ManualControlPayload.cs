namespace CameraControl
{
    /// <summary>
    /// Joystick-style manual control payload: four signed axes, a button bitfield and one target
    /// system id byte.
    /// </summary>
    public class ManualControlPayload : IPayload
    {
        public byte GetMaxByteSize()
        {
            // Size is 4 * 2 + 2 + 1 = 11 bytes. The sum is a constant expression, so a total above
            // 255 would fail to compile against the byte return type.
            return sizeof(short)
                + sizeof(short)
                + sizeof(short)
                + sizeof(short)
                + sizeof(ushort)
                + sizeof(byte);
        }

        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.x = System.BitConverter.ToInt16(buffer, offset);
            this.y = System.BitConverter.ToInt16(buffer, offset + 2);
            this.z = System.BitConverter.ToInt16(buffer, offset + 4);
            this.r = System.BitConverter.ToInt16(buffer, offset + 6);
            this.buttons = System.BitConverter.ToUInt16(buffer, offset + 8);
            this.target = buffer[offset + 10];
        }

        public int Serialize(byte[] buffer, int index)
        {
            System.BitConverter.GetBytes(this.x).CopyTo(buffer, index);
            System.BitConverter.GetBytes(this.y).CopyTo(buffer, index + 2);
            System.BitConverter.GetBytes(this.z).CopyTo(buffer, index + 4);
            System.BitConverter.GetBytes(this.r).CopyTo(buffer, index + 6);
            System.BitConverter.GetBytes(this.buttons).CopyTo(buffer, index + 8);
            buffer[index + 10] = this.target;
            return 11;
        }

        /// <summary>
        /// X-axis, normalized to the range [-1000,1000]. A value of INT16_MAX indicates that this axis is invalid. Generally corresponds to forward(&gt;0) or back (&lt;0) motion on mobile vehicles.
        /// </summary>
        public short X
        {
            // A new payload holds 0 on every axis, which reads as centred and valid. To mark an
            // axis invalid, set INT16_MAX (32767) explicitly. Values outside -1000..1000 are
            // stored as given, with no clamping here.
            get => x;
            set => x = value;
        }

        /// <summary>
        /// Y-axis, normalized to the range [-1000,1000]. A value of INT16_MAX indicates that this axis is invalid. Generally corresponds to left(&lt;0) or right(&gt;0) motion on mobile vehicles.
        /// </summary>
        public short Y
        {
            get => y;
            set => y = value;
        }

        /// <summary>
        /// Z-axis, normalized to the range [-1000,1000]. A value of INT16_MAX indicates that this axis is invalid. Generally corresponds to up(&gt;0) or down(&lt;0) motion on mobile vehicles.
        /// </summary>
        public short Z
        {
            get => z;
            set => z = value;
        }

        /// <summary>
        /// R-axis, normalized to the range [-1000,1000]. A value of INT16_MAX indicates that this axis is invalid.
        /// </summary>
        public short R
        {
            get => r;
            set => r = value;
        }

        /// <summary>
        /// A bitfield corresponding to the joystick buttons&apos; current state, 1 for pressed, 0 for released. The lowest bit corresponds to Button 1.
        /// </summary>
        public ushort Buttons
        {
            // Bit 0 is button 1, so button 16 is bit 15 (0x8000). A ushort has room for at most 16
            // buttons.
            get => buttons;
            set => buttons = value;
        }

        /// <summary>
        /// System ID.
        /// </summary>
        public byte Target
        {
            // One byte, so the target system id runs from 0 to 255.
            get => target;
            set => target = value;
        }

        /// <summary>
        /// X-axis, normalized to the range [-1000,1000]. A value of INT16_MAX indicates that this axis is invalid. Generally corresponds to forward(&gt;0) or back (&lt;0) motion on mobile vehicles.
        /// </summary>
        private short x;

        /// <summary>
        /// Y-axis, normalized to the range [-1000,1000]. A value of INT16_MAX indicates that this axis is invalid. Generally corresponds to left(&lt;0) or right(&gt;0) motion on mobile vehicles.
        /// </summary>
        private short y;

        /// <summary>
        /// Z-axis, normalized to the range [-1000,1000]. A value of INT16_MAX indicates that this axis is invalid. Generally corresponds to up(&gt;0) or down(&lt;0) motion on mobile vehicles.
        /// </summary>
        private short z;

        /// <summary>
        /// R-axis, normalized to the range [-1000,1000]. A value of INT16_MAX indicates that this axis is invalid.
        /// </summary>
        private short r;

        /// <summary>
        /// A bitfield corresponding to the joystick buttons&apos; current state, 1 for pressed, 0 for released. The lowest bit corresponds to Button 1.
        /// </summary>
        private ushort buttons;

        /// <summary>
        /// System ID.
        /// </summary>
        private byte target;
    }
}
