namespace CameraControl
{
    using System;

    /// <summary>
    /// The camera pod's status (custom message 160), 8 bytes: the tilt and the pressure reading,
    /// then the four state bytes.
    /// </summary>
    public class TiltCamerStatusPayload : IPayload
    {
        /// <summary>
        /// Tilt as the sine of the angle times 10000 (see DefClass.SintangleOfKailuDe).
        /// </summary>
        public short ZStateByAttitude { get; set; }

        public ushort PressingState { get; set; }

        /// <summary>
        /// Cover and photo progress: 0 opening … 13 mechanical fault (MainWindow lists them).
        /// </summary>
        public byte ArrStateNum { get; set; }

        /// <summary>
        /// 0 closed, 1 opening, 2 open.
        /// </summary>
        public byte ArrStateByAttitude { get; set; }

        /// <summary>
        /// 0 pitched up, 1 pitched down.
        /// </summary>
        public byte TsStateByAttitude { get; set; }

        /// <summary>
        /// 0 no light reading, 1 light, other values dark.
        /// </summary>
        public byte DarkDetection { get; set; }

        public byte GetMaxByteSize() => 8;

        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.ZStateByAttitude = BitConverter.ToInt16(buffer, offset);
            this.PressingState = BitConverter.ToUInt16(buffer, offset + 2);
            this.ArrStateNum = buffer[offset + 4];
            this.ArrStateByAttitude = buffer[offset + 5];
            this.TsStateByAttitude = buffer[offset + 6];
            this.DarkDetection = buffer[offset + 7];
        }

        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes(this.ZStateByAttitude).CopyTo(buffer, index);
            BitConverter.GetBytes(this.PressingState).CopyTo(buffer, index + 2);
            buffer[index + 4] = this.ArrStateNum;
            buffer[index + 5] = this.ArrStateByAttitude;
            buffer[index + 6] = this.TsStateByAttitude;
            buffer[index + 7] = this.DarkDetection;
            return 8;
        }
    }
}
