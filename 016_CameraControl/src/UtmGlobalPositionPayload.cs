/*
 * Converts UTM_GLOBAL_POSITION between a 70-byte buffer and properties at fixed offsets, with
 * multi-byte values going through BitConverter in host byte order. Fields run from largest to
 * smallest: the 8-byte time at 0, 4-byte values from 8 to 35, 2-byte values from 36 to 49, the
 * 18-byte UasId at 50, and single bytes at 68 and 69. DecodePayload zero-pads a trimmed frame, so
 * tail bytes the sender dropped, such as Flags, read as 0.
 */
namespace CameraControl
{
    using System;

    /// <summary>
    /// UTM_GLOBAL_POSITION (340), 70 bytes: the time, seven 4-byte positions, seven 2-byte
    /// speeds and accuracies, the 18-byte uas id, then the flight state and flags.
    /// </summary>
    public class UtmGlobalPositionPayload : IPayload
    {
        public ulong Time { get; set; }

        public int Lat { get; set; }

        public int Lon { get; set; }

        public int Alt { get; set; }

        public int RelativeAlt { get; set; }

        public int NextLat { get; set; }

        public int NextLon { get; set; }

        public int NextAlt { get; set; }

        public short Vx { get; set; }

        public short Vy { get; set; }

        public short Vz { get; set; }

        public ushort HAcc { get; set; }

        public ushort VAcc { get; set; }

        public ushort VelAcc { get; set; }

        public ushort UpdateRate { get; set; }

        /// <summary>
        /// The array is fixed at 18 bytes and get-only, so callers change its contents rather than
        /// replace it; Deserialize overwrites it in place.
        /// </summary>
        public byte[] UasId { get; } = new byte[18];

        public byte FlightState { get; set; }

        public byte Flags { get; set; }

        public byte GetMaxByteSize() => 70;

        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.Time = BitConverter.ToUInt64(buffer, offset);
            this.Lat = BitConverter.ToInt32(buffer, offset + 8);
            this.Lon = BitConverter.ToInt32(buffer, offset + 12);
            this.Alt = BitConverter.ToInt32(buffer, offset + 16);
            this.RelativeAlt = BitConverter.ToInt32(buffer, offset + 20);
            this.NextLat = BitConverter.ToInt32(buffer, offset + 24);
            this.NextLon = BitConverter.ToInt32(buffer, offset + 28);
            this.NextAlt = BitConverter.ToInt32(buffer, offset + 32);
            // The speeds Vx to Vz are signed shorts, while the accuracies and UpdateRate after
            // them are unsigned. Swapping the converters changes values: a stored 40000 read with
            // ToInt16 comes out as -25536.
            this.Vx = BitConverter.ToInt16(buffer, offset + 36);
            this.Vy = BitConverter.ToInt16(buffer, offset + 38);
            this.Vz = BitConverter.ToInt16(buffer, offset + 40);
            this.HAcc = BitConverter.ToUInt16(buffer, offset + 42);
            this.VAcc = BitConverter.ToUInt16(buffer, offset + 44);
            this.VelAcc = BitConverter.ToUInt16(buffer, offset + 46);
            this.UpdateRate = BitConverter.ToUInt16(buffer, offset + 48);
            // Copies exactly 18 bytes, offsets 50 to 67, into the existing UasId array.
            Array.Copy(buffer, offset + 50, this.UasId, 0, 18);
            this.FlightState = buffer[offset + 68];
            this.Flags = buffer[offset + 69];
        }

        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes(this.Time).CopyTo(buffer, index);
            BitConverter.GetBytes(this.Lat).CopyTo(buffer, index + 8);
            BitConverter.GetBytes(this.Lon).CopyTo(buffer, index + 12);
            BitConverter.GetBytes(this.Alt).CopyTo(buffer, index + 16);
            BitConverter.GetBytes(this.RelativeAlt).CopyTo(buffer, index + 20);
            BitConverter.GetBytes(this.NextLat).CopyTo(buffer, index + 24);
            BitConverter.GetBytes(this.NextLon).CopyTo(buffer, index + 28);
            BitConverter.GetBytes(this.NextAlt).CopyTo(buffer, index + 32);
            BitConverter.GetBytes(this.Vx).CopyTo(buffer, index + 36);
            BitConverter.GetBytes(this.Vy).CopyTo(buffer, index + 38);
            BitConverter.GetBytes(this.Vz).CopyTo(buffer, index + 40);
            BitConverter.GetBytes(this.HAcc).CopyTo(buffer, index + 42);
            BitConverter.GetBytes(this.VAcc).CopyTo(buffer, index + 44);
            BitConverter.GetBytes(this.VelAcc).CopyTo(buffer, index + 46);
            BitConverter.GetBytes(this.UpdateRate).CopyTo(buffer, index + 48);
            // CopyTo writes the whole UasId array, which is 18 bytes because the property cannot
            // be reassigned, so it ends at index + 67, just before FlightState.
            this.UasId.CopyTo(buffer, index + 50);
            buffer[index + 68] = this.FlightState;
            buffer[index + 69] = this.Flags;
            return 70;
        }
    }
}
