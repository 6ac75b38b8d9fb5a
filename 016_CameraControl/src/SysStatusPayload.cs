/*
 * Defines the SYS_STATUS message with id 1 as a packet type holding one payload object, plus the
 * payload that maps 31 bytes to thirteen fields. Deserialize and Serialize share one fixed layout:
 * three four-byte sensor bitmasks at offsets 0, 4 and 8, nine two-byte values from 12 to 29, and
 * one signed byte at 30. Serialize returns 31, matching GetMaxByteSize, so callers can size
 * buffers and advance by the returned count. Multi-byte values go through BitConverter and follow
 * host byte order.
 */
namespace CameraControl
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Ties message id 1, the name SYS_STATUS and a constant CRC extra byte to SysStatusPayload.
    /// MessageId returns the literal 1 rather than PacketMessageId, so the two must be changed
    /// together.
    /// </summary>
    public class SysStatusPacket : PacketV2<SysStatusPayload>
    {
        public const int PacketMessageId = 1;
        public override int MessageId
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Starts as null, so the packet holds no payload until one is assigned through Payload.
        /// </summary>
        private SysStatusPayload payload;

        public override byte GetCrcEtra()
        {
            return 124;
        }

        public override SysStatusPayload Payload
        {
            get
            {
                return this.payload;
            }

            set
            {
                this.payload = value;
            }
        }
        public override string Name
        {
            get
            {
                return "SYS_STATUS";
            }
        }
    }

    public class SysStatusPayload : IPayload
    {
        private Mav2CommonEnum.MavSysStatusSensor onboardControlSensorsPresent;
        private Mav2CommonEnum.MavSysStatusSensor onboardControlSensorsEnabled;
        private Mav2CommonEnum.MavSysStatusSensor onboardControlSensorsHealth;
        private ushort load;
        private ushort voltageBattery;
        private short currentBattery;
        private ushort dropRateComm;
        private ushort errorsComm;
        private ushort errorsCount1;
        private ushort errorsCount2;
        private ushort errorsCount3;
        private ushort errorsCount4;
        private sbyte batteryRemaining;

        /// <summary>
        /// The total is 3 × 4 bytes of sensor masks + 9 × 2 bytes + 1 byte = 31. It must stay equal
        /// to what Serialize returns and to the highest offset written plus one.
        /// </summary>
        public byte GetMaxByteSize() => 31;
        
        /// <summary>
        /// Reads at fixed offsets and ignores payloadSize, so the buffer needs at least offset + 31
        /// bytes. For example, with offset 10, VoltageBattery comes from bytes 24 and 25 and
        /// BatteryRemaining from byte 40.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            // The uint values are cast into the sensor flag enum without checks, so any bits the
            // enum does not name are kept.
            this.OnboardControlSensorsPresent =(Mav2CommonEnum.MavSysStatusSensor) BitConverter.ToUInt32(buffer, offset + 0);
            this.OnboardControlSensorsEnabled = (Mav2CommonEnum.MavSysStatusSensor)BitConverter.ToUInt32(buffer, offset + 4);
            this.OnboardControlSensorsHealth = (Mav2CommonEnum.MavSysStatusSensor)BitConverter.ToUInt32(buffer, offset + 8);
            this.Load = BitConverter.ToUInt16(buffer, offset + 12);
            this.VoltageBattery = BitConverter.ToUInt16(buffer, offset + 14);
            this.CurrentBattery = BitConverter.ToInt16(buffer, offset + 16);
            this.DropRateComm = BitConverter.ToUInt16(buffer, offset + 18);
            this.ErrorsComm = BitConverter.ToUInt16(buffer, offset + 20);
            this.ErrorsCount1 = BitConverter.ToUInt16(buffer, offset + 22);
            this.ErrorsCount2 = BitConverter.ToUInt16(buffer, offset + 24);
            this.ErrorsCount3 = BitConverter.ToUInt16(buffer, offset + 26);
            this.ErrorsCount4 = BitConverter.ToUInt16(buffer, offset + 28);
            // The byte is reinterpreted as signed in the default unchecked context, so 0xFF reads
            // back as -1.
            this.BatteryRemaining = (sbyte) (buffer[ offset + 30]);
        }
        
        public int Serialize(byte[] buffer, int index)
        {
            // The enum fields are cast to uint to select the four-byte GetBytes overload. Every
            // write in this method is exactly as wide as its field, so no write spills into the
            // next offset.
            BitConverter.GetBytes((uint) this.OnboardControlSensorsPresent).CopyTo(buffer, 0 + index); // 4
            BitConverter.GetBytes((uint) this.OnboardControlSensorsEnabled).CopyTo(buffer, 4 + index); // 8
            BitConverter.GetBytes((uint) this.OnboardControlSensorsHealth).CopyTo(buffer, 8 + index); // 12
            BitConverter.GetBytes((ushort) this.Load).CopyTo(buffer, 12 + index); // 14
            BitConverter.GetBytes((ushort) this.VoltageBattery).CopyTo(buffer, 14 + index); // 16
            BitConverter.GetBytes((short) this.CurrentBattery).CopyTo(buffer, 16 + index); // 18
            BitConverter.GetBytes((ushort) this.DropRateComm).CopyTo(buffer, 18 + index); // 20
            BitConverter.GetBytes((ushort) this.ErrorsComm).CopyTo(buffer, 20 + index); // 22
            BitConverter.GetBytes((ushort) this.ErrorsCount1).CopyTo(buffer, 22 + index); // 24
            BitConverter.GetBytes((ushort) this.ErrorsCount2).CopyTo(buffer, 24 + index); // 26
            BitConverter.GetBytes((ushort) this.ErrorsCount3).CopyTo(buffer, 26 + index); // 28
            BitConverter.GetBytes((ushort) this.ErrorsCount4).CopyTo(buffer, 28 + index); // 30
            // Casting -1 back to byte gives 255, which is the inverse of the read in Deserialize.
            buffer[ 30 + index] = (byte) this.BatteryRemaining; // 31

            return 31;
        }

        public Mav2CommonEnum.MavSysStatusSensor OnboardControlSensorsPresent
        {
            get
            {
                return this.onboardControlSensorsPresent;
            }

            set
            {
                this.onboardControlSensorsPresent = value;
            }
        }

        public Mav2CommonEnum.MavSysStatusSensor OnboardControlSensorsEnabled
        {
            get
            {
                return this.onboardControlSensorsEnabled;
            }

            set
            {
                this.onboardControlSensorsEnabled = value;
            }
        }

        public Mav2CommonEnum.MavSysStatusSensor OnboardControlSensorsHealth
        {
            get
            {
                return this.onboardControlSensorsHealth;
            }

            set
            {
                this.onboardControlSensorsHealth = value;
            }
        }

        public ushort Load
        {
            get
            {
                return this.load;
            }

            set
            {
                this.load = value;
            }
        }

        public ushort VoltageBattery
        {
            get
            {
                return this.voltageBattery;
            }

            set
            {
                this.voltageBattery = value;
            }
        }

        /// <summary>
        /// Signed, unlike the other two-byte fields, and written with the short overload so
        /// negative values keep their two's-complement bits.
        /// </summary>
        public short CurrentBattery
        {
            get
            {
                return this.currentBattery;
            }

            set
            {
                this.currentBattery = value;
            }
        }

        public ushort DropRateComm
        {
            get
            {
                return this.dropRateComm;
            }

            set
            {
                this.dropRateComm = value;
            }
        }

        public ushort ErrorsComm
        {
            get
            {
                return this.errorsComm;
            }

            set
            {
                this.errorsComm = value;
            }
        }

        public ushort ErrorsCount1
        {
            get
            {
                return this.errorsCount1;
            }

            set
            {
                this.errorsCount1 = value;
            }
        }

        public ushort ErrorsCount2
        {
            get
            {
                return this.errorsCount2;
            }

            set
            {
                this.errorsCount2 = value;
            }
        }

        public ushort ErrorsCount3
        {
            get
            {
                return this.errorsCount3;
            }

            set
            {
                this.errorsCount3 = value;
            }
        }

        public ushort ErrorsCount4
        {
            get
            {
                return this.errorsCount4;
            }

            set
            {
                this.errorsCount4 = value;
            }
        }

        /// <summary>
        /// A signed byte that travels as its two's-complement byte, so -1 and 255 are the same on
        /// the wire.
        /// </summary>
        public sbyte BatteryRemaining
        {
            get
            {
                return this.batteryRemaining;
            }

            set
            {
                this.batteryRemaining = value;
            }
        }
    }
}
