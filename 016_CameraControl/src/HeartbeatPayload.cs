/*
 * Converts the HEARTBEAT payload between its properties and a 9-byte region of a byte array.
 * Deserialize reads fixed offsets from the caller's offset, and Serialize writes the same layout
 * from index and returns the count written, which equals GetMaxByteSize. The four-byte CustomMode
 * comes first and is followed by five single-byte fields. The multi-byte value uses BitConverter's
 * host byte order.
 */
namespace CameraControl
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    public class HeartbeatPayload : IPayload
    {
        private uint customMode;
        private Mav2CommonEnum.MavType type;
        private Mav2CommonEnum.MavAutopilot autopilot;
        private Mav2CommonEnum.MavModeFlag baseMode;
        private Mav2CommonEnum.UAVStatusEnum systemStatus;
        private byte mavlinkVersion;

        public byte GetMaxByteSize() => 9;

        /// <summary>
        /// payloadSize is not read, so every call reads all 9 bytes and the array must hold at
        /// least offset + 9 bytes. The enum casts do not validate, so an unknown byte value is kept
        /// as its raw number.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.CustomMode = BitConverter.ToUInt32(buffer, 0 + offset);
            this.Type = (Mav2CommonEnum.MavType) buffer[0 + offset + 4];
            this.Autopilot = (Mav2CommonEnum.MavAutopilot) buffer[0 + offset + 5];
            this.BaseMode = (Mav2CommonEnum.MavModeFlag) buffer[0 + offset + 6];
            this.SystemStatus = (Mav2CommonEnum.UAVStatusEnum) buffer[0 + offset + 7];
            this.MavlinkVersion = buffer[offset + 8];
        }
        
        public int Serialize(byte[] buffer, int index)
        {

            // Each byte-valued field below is passed to BitConverter.GetBytes, which C# binds to
            // the two-byte short overload, so each write also touches the next byte. The following
            // write overwrites that extra byte, which is why these writes must stay in ascending
            // order and the last byte is stored directly.
            BitConverter.GetBytes((uint) this.CustomMode).CopyTo(buffer, 0 + index); // 4
            BitConverter.GetBytes((byte) this.Type).CopyTo(buffer, 4 + index); // 5
            BitConverter.GetBytes((byte) this.Autopilot).CopyTo(buffer, 5 + index); // 6
            BitConverter.GetBytes((byte) this.BaseMode).CopyTo(buffer, 6 + index); // 7
            BitConverter.GetBytes((byte) this.SystemStatus).CopyTo(buffer, 7 + index); // 8
            buffer[ 8 + index]= this.MavlinkVersion; // 9

            return 9;
        }

        public uint CustomMode
        {
            get
            {
                return this.customMode;
            }

            set
            {
                this.customMode = value;
            }
        }

        public Mav2CommonEnum.MavType Type
        {
            get
            {
                return this.type;
            }

            set
            {
                this.type = value;
            }
        }

        public Mav2CommonEnum.MavAutopilot Autopilot
        {
            get
            {
                return this.autopilot;
            }

            set
            {
                this.autopilot = value;
            }
        }

        public Mav2CommonEnum.MavModeFlag BaseMode
        {
            get
            {
                return this.baseMode;
            }

            set
            {
                this.baseMode = value;
            }
        }

        public Mav2CommonEnum.UAVStatusEnum SystemStatus
        {
            get
            {
                return this.systemStatus;
            }

            set
            {
                this.systemStatus = value;
            }

        }

        public byte MavlinkVersion
        {
            get
            {
                return this.mavlinkVersion;
            }

            set
            {
                this.mavlinkVersion = value;
            }
        }
    }
}
