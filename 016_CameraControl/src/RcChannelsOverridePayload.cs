namespace CameraControl
{
    /// <summary>
    /// Override payload for up to 18 RC channels plus a target system and component. Channels 1-8
    /// come first, then the two target bytes, then channels 9-18. The size sum and the field list
    /// both keep that same grouping.
    /// </summary>
    public class RcChannelsOverridePayload : IPayload
    {
        public byte GetMaxByteSize()
        {
            // 18 channels * 2 bytes + 2 target bytes = 38 bytes. This is a constant expression, so
            // growing it past 255 would fail to compile against the byte return type.
            return sizeof(ushort)
                + sizeof(ushort)
                + sizeof(ushort)
                + sizeof(ushort)
                + sizeof(ushort)
                + sizeof(ushort)
                + sizeof(ushort)
                + sizeof(ushort)
                + sizeof(byte)
                + sizeof(byte)
                + sizeof(ushort)
                + sizeof(ushort)
                + sizeof(ushort)
                + sizeof(ushort)
                + sizeof(ushort)
                + sizeof(ushort)
                + sizeof(ushort)
                + sizeof(ushort)
                + sizeof(ushort)
                + sizeof(ushort);
        }

        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.Chan1Raw = System.BitConverter.ToUInt16(buffer, offset);
            this.Chan2Raw = System.BitConverter.ToUInt16(buffer, offset + 2);
            this.Chan3Raw = System.BitConverter.ToUInt16(buffer, offset + 4);
            this.Chan4Raw = System.BitConverter.ToUInt16(buffer, offset + 6);
            this.Chan5Raw = System.BitConverter.ToUInt16(buffer, offset + 8);
            this.Chan6Raw = System.BitConverter.ToUInt16(buffer, offset + 10);
            this.Chan7Raw = System.BitConverter.ToUInt16(buffer, offset + 12);
            this.Chan8Raw = System.BitConverter.ToUInt16(buffer, offset + 14);
            this.TargetSystem = buffer[offset + 16];
            this.TargetComponent = buffer[offset + 17];
            this.Chan9Raw = System.BitConverter.ToUInt16(buffer, offset + 18);
            this.Chan10Raw = System.BitConverter.ToUInt16(buffer, offset + 20);
            this.Chan11Raw = System.BitConverter.ToUInt16(buffer, offset + 22);
            this.Chan12Raw = System.BitConverter.ToUInt16(buffer, offset + 24);
            this.Chan13Raw = System.BitConverter.ToUInt16(buffer, offset + 26);
            this.Chan14Raw = System.BitConverter.ToUInt16(buffer, offset + 28);
            this.Chan15Raw = System.BitConverter.ToUInt16(buffer, offset + 30);
            this.Chan16Raw = System.BitConverter.ToUInt16(buffer, offset + 32);
            this.Chan17Raw = System.BitConverter.ToUInt16(buffer, offset + 34);
            this.Chan18Raw = System.BitConverter.ToUInt16(buffer, offset + 36);
        }

        public int Serialize(byte[] buffer, int index)
        {
            System.BitConverter.GetBytes(this.Chan1Raw).CopyTo(buffer, index);
            System.BitConverter.GetBytes(this.Chan2Raw).CopyTo(buffer, index + 2);
            System.BitConverter.GetBytes(this.Chan3Raw).CopyTo(buffer, index + 4);
            System.BitConverter.GetBytes(this.Chan4Raw).CopyTo(buffer, index + 6);
            System.BitConverter.GetBytes(this.Chan5Raw).CopyTo(buffer, index + 8);
            System.BitConverter.GetBytes(this.Chan6Raw).CopyTo(buffer, index + 10);
            System.BitConverter.GetBytes(this.Chan7Raw).CopyTo(buffer, index + 12);
            System.BitConverter.GetBytes(this.Chan8Raw).CopyTo(buffer, index + 14);
            buffer[index + 16] = this.TargetSystem;
            buffer[index + 17] = this.TargetComponent;
            System.BitConverter.GetBytes(this.Chan9Raw).CopyTo(buffer, index + 18);
            System.BitConverter.GetBytes(this.Chan10Raw).CopyTo(buffer, index + 20);
            System.BitConverter.GetBytes(this.Chan11Raw).CopyTo(buffer, index + 22);
            System.BitConverter.GetBytes(this.Chan12Raw).CopyTo(buffer, index + 24);
            System.BitConverter.GetBytes(this.Chan13Raw).CopyTo(buffer, index + 26);
            System.BitConverter.GetBytes(this.Chan14Raw).CopyTo(buffer, index + 28);
            System.BitConverter.GetBytes(this.Chan15Raw).CopyTo(buffer, index + 30);
            System.BitConverter.GetBytes(this.Chan16Raw).CopyTo(buffer, index + 32);
            System.BitConverter.GetBytes(this.Chan17Raw).CopyTo(buffer, index + 34);
            System.BitConverter.GetBytes(this.Chan18Raw).CopyTo(buffer, index + 36);
            return 38;
        }

        /// <summary>
        /// RC channel 1 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        public ushort Chan1Raw
        {
            // A new payload starts every channel at 0, not at UINT16_MAX (65535). A sender that
            // means to leave a channel alone has to set 65535 on it explicitly; otherwise the
            // channel carries 0 rather than the ignore marker. The setter stores the value as
            // given, with no check against a microsecond range.
            get => chan1Raw;
            set => chan1Raw = value;
        }

        /// <summary>
        /// RC channel 2 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        public ushort Chan2Raw
        {
            get => chan2Raw;
            set => chan2Raw = value;
        }

        /// <summary>
        /// RC channel 3 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        public ushort Chan3Raw
        {
            get => chan3Raw;
            set => chan3Raw = value;
        }

        /// <summary>
        /// RC channel 4 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        public ushort Chan4Raw
        {
            get => chan4Raw;
            set => chan4Raw = value;
        }

        /// <summary>
        /// RC channel 5 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        public ushort Chan5Raw
        {
            get => chan5Raw;
            set => chan5Raw = value;
        }

        /// <summary>
        /// RC channel 6 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        public ushort Chan6Raw
        {
            get => chan6Raw;
            set => chan6Raw = value;
        }

        /// <summary>
        /// RC channel 7 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        public ushort Chan7Raw
        {
            get => chan7Raw;
            set => chan7Raw = value;
        }

        /// <summary>
        /// RC channel 8 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        public ushort Chan8Raw
        {
            get => chan8Raw;
            set => chan8Raw = value;
        }

        /// <summary>
        /// System ID.
        /// </summary>
        public byte TargetSystem
        {
            // Together with TargetComponent, this selects which system and component the override
            // is meant for. Both are single bytes, so each id runs from 0 to 255.
            get => targetSystem;
            set => targetSystem = value;
        }

        /// <summary>
        /// Component ID.
        /// </summary>
        public byte TargetComponent
        {
            get => targetComponent;
            set => targetComponent = value;
        }

        /// <summary>
        /// RC channel 9 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        public ushort Chan9Raw
        {
            // Channels 9 to 18 follow the target bytes, not channel 8. When adding or moving a
            // field, keep the size sum and the declaration order grouped the same way.
            get => chan9Raw;
            set => chan9Raw = value;
        }

        /// <summary>
        /// RC channel 10 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        public ushort Chan10Raw
        {
            get => chan10Raw;
            set => chan10Raw = value;
        }

        /// <summary>
        /// RC channel 11 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        public ushort Chan11Raw
        {
            get => chan11Raw;
            set => chan11Raw = value;
        }

        /// <summary>
        /// RC channel 12 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        public ushort Chan12Raw
        {
            get => chan12Raw;
            set => chan12Raw = value;
        }

        /// <summary>
        /// RC channel 13 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        public ushort Chan13Raw
        {
            get => chan13Raw;
            set => chan13Raw = value;
        }

        /// <summary>
        /// RC channel 14 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        public ushort Chan14Raw
        {
            get => chan14Raw;
            set => chan14Raw = value;
        }

        /// <summary>
        /// RC channel 15 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        public ushort Chan15Raw
        {
            get => chan15Raw;
            set => chan15Raw = value;
        }

        /// <summary>
        /// RC channel 16 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        public ushort Chan16Raw
        {
            get => chan16Raw;
            set => chan16Raw = value;
        }

        /// <summary>
        /// RC channel 17 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        public ushort Chan17Raw
        {
            get => chan17Raw;
            set => chan17Raw = value;
        }

        /// <summary>
        /// RC channel 18 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        public ushort Chan18Raw
        {
            get => chan18Raw;
            set => chan18Raw = value;
        }

        /// <summary>
        /// RC channel 1 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        private ushort chan1Raw;

        /// <summary>
        /// RC channel 2 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        private ushort chan2Raw;

        /// <summary>
        /// RC channel 3 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        private ushort chan3Raw;

        /// <summary>
        /// RC channel 4 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        private ushort chan4Raw;

        /// <summary>
        /// RC channel 5 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        private ushort chan5Raw;

        /// <summary>
        /// RC channel 6 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        private ushort chan6Raw;

        /// <summary>
        /// RC channel 7 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        private ushort chan7Raw;

        /// <summary>
        /// RC channel 8 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        private ushort chan8Raw;

        /// <summary>
        /// System ID.
        /// </summary>
        private byte targetSystem;

        /// <summary>
        /// Component ID.
        /// </summary>
        private byte targetComponent;

        /// <summary>
        /// RC channel 9 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        private ushort chan9Raw;

        /// <summary>
        /// RC channel 10 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        private ushort chan10Raw;

        /// <summary>
        /// RC channel 11 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        private ushort chan11Raw;

        /// <summary>
        /// RC channel 12 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        private ushort chan12Raw;

        /// <summary>
        /// RC channel 13 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        private ushort chan13Raw;

        /// <summary>
        /// RC channel 14 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        private ushort chan14Raw;

        /// <summary>
        /// RC channel 15 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        private ushort chan15Raw;

        /// <summary>
        /// RC channel 16 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        private ushort chan16Raw;

        /// <summary>
        /// RC channel 17 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        private ushort chan17Raw;

        /// <summary>
        /// RC channel 18 value, in microseconds. A value of UINT16_MAX means to ignore this field.
        /// </summary>
        private ushort chan18Raw;
    }
}
