/*
 * Defines the SCALED_IMU3 message, identifier 129, as a packet class plus its 22-byte payload. The
 * payload holds a 32-bit boot timestamp followed by nine 16-bit readings, in x, y, z order for
 * acceleration, angular speed and magnetic field. Deserialize and Serialize use the same fixed
 * offsets, so a change to one must be mirrored in the other. Byte order is whatever BitConverter
 * uses on the host. Short input is zero-filled when reading, while writing throws if the target
 * range does not fit.
 */
using System;
using System.Runtime.CompilerServices;


namespace CameraControl
{
    /// <summary>
    /// A Scaled IMU3 packet.
    /// </summary>
    public class ScaledImu3Packet : PacketV2<ScaledImu3Payload>
    {
        /// <summary>
        /// Identifier unique to messages of this type.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public const int PacketMessageId = 129;

        /// <summary>
        /// Backing field for Payload, which reads and assigns it directly, so callers get back the
        /// same object they stored.
        /// </summary>
        private ScaledImu3Payload payload;

        public override int MessageId
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => PacketMessageId;
        }

        /// <summary>
        /// Supplies this message's byte from CrcEtra, distinct per packet type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte GetCrcEtra() => CrcEtra.ScaledImu3Packet;

        public override ScaledImu3Payload Payload
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.payload;
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.payload = value;
        }

        public override string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => "SCALED_IMU3";
        }
    }

    /// <summary>
    /// Payload of a <see cref="ScaledImu3Packet"/>.
    /// </summary>
    public class ScaledImu3Payload : IPayload
    {
        /// <summary>
        /// Fields follow the wire order and widths: 4 bytes for the timestamp, then 2 bytes for
        /// each of the nine readings, 22 bytes in all.
        /// </summary>
        private uint timeBootMs;
        private short xacc;
        private short yacc;
        private short zacc;
        private short xgyro;
        private short ygyro;
        private short zgyro;
        private short xmag;
        private short ymag;
        private short zmag;

        /// <summary>
        /// Get the max size of the serialized payload in bytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetMaxByteSize() => 22;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            // A fresh zero-filled array of GetMaxByteSize bytes keeps every fixed-offset read
            // below in range even when the incoming payload is shorter.
            var data = new byte[this.GetMaxByteSize()];
            // The copy length is clamped to 0..22. With payloadSize 10, only bytes 0-9 arrive, so
            // timeBootMs, xacc, yacc and zacc get real values and xgyro through zmag read as zero.
            // A negative size copies nothing, and a size above 22 is cut to 22.
            Array.Copy(buffer, offset, data, 0, Math.Max(0, Math.Min(payloadSize, data.Length)));
            this.timeBootMs = BitConverter.ToUInt32(data, 0);
            // Each short takes two bytes, so offsets step by 2 from 4 to 20, ending exactly at the
            // 22-byte limit.
            this.xacc = BitConverter.ToInt16(data, 4);
            this.yacc = BitConverter.ToInt16(data, 6);
            this.zacc = BitConverter.ToInt16(data, 8);
            this.xgyro = BitConverter.ToInt16(data, 10);
            this.ygyro = BitConverter.ToInt16(data, 12);
            this.zgyro = BitConverter.ToInt16(data, 14);
            this.xmag = BitConverter.ToInt16(data, 16);
            this.ymag = BitConverter.ToInt16(data, 18);
            this.zmag = BitConverter.ToInt16(data, 20);
        }

        /// <summary>
        /// Serialize into the provided buffer, beginning at the given
        /// index.
        /// </summary>
        /// <param name="buffer">Buffer to write into.</param>
        /// <param name="index">Beginning index.</param>
        /// <returns>Number of bytes written.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Serialize(byte[] buffer, int index)
        {
            int size = this.GetMaxByteSize();
            // Rejects a negative index or a range running past the end; for example, index 10 in a
            // 30-byte buffer fails because 10 + 22 = 32. Nothing is written when it throws.
            if (index < 0 || index + size > buffer.Length)
            {
                throw new ArgumentException("Buffer is too small for the payload.", nameof(buffer));
            }

            // GetBytes yields 4 bytes for the uint and 2 for each short, matching the offsets
            // Deserialize reads.
            Write(BitConverter.GetBytes(this.timeBootMs), buffer, index);
            Write(BitConverter.GetBytes(this.xacc), buffer, index + 4);
            Write(BitConverter.GetBytes(this.yacc), buffer, index + 6);
            Write(BitConverter.GetBytes(this.zacc), buffer, index + 8);
            Write(BitConverter.GetBytes(this.xgyro), buffer, index + 10);
            Write(BitConverter.GetBytes(this.ygyro), buffer, index + 12);
            Write(BitConverter.GetBytes(this.zgyro), buffer, index + 14);
            Write(BitConverter.GetBytes(this.xmag), buffer, index + 16);
            Write(BitConverter.GetBytes(this.ymag), buffer, index + 18);
            Write(BitConverter.GetBytes(this.zmag), buffer, index + 20);
            // Always 22, since every field is written at a fixed position.
            return size;
        }

        /// <summary>
        /// Copies every byte of the converted value to the buffer at index; Serialize has already
        /// checked the bounds.
        /// </summary>
        private static void Write(byte[] bytes, byte[] buffer, int index) => Buffer.BlockCopy(bytes, 0, buffer, index, bytes.Length);

        /// <summary>
        /// Timestamp (time since system boot).
        /// </summary>
        public uint TimeBootMs 
        { 
            // The properties read and write the backing fields with no range checks; a new value
            // is only put on the wire by the next Serialize.
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.timeBootMs; 
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.timeBootMs = value; 
        }
        
        /// <summary>
        /// X acceleration.
        /// </summary>
        public short Xacc 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.xacc; 
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.xacc = value; 
        }
        
        /// <summary>
        /// Y acceleration.
        /// </summary>
        public short Yacc 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.yacc; 
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.yacc = value; 
        }
        
        /// <summary>
        /// Z acceleration.
        /// </summary>
        public short Zacc 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.zacc; 
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.zacc = value; 
        }
        
        /// <summary>
        /// Angular speed around X axis.
        /// </summary>
        public short Xgyro 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.xgyro; 
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.xgyro = value; 
        }
        
        /// <summary>
        /// Angular speed around Y axis.
        /// </summary>
        public short Ygyro 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.ygyro; 
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.ygyro = value; 
        }
        
        /// <summary>
        /// Angular speed around Z axis.
        /// </summary>
        public short Zgyro 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.zgyro; 
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.zgyro = value; 
        }
        
        /// <summary>
        /// X Magnetic field.
        /// </summary>
        public short Xmag 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.xmag; 
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.xmag = value; 
        }
        
        /// <summary>
        /// Y Magnetic field.
        /// </summary>
        public short Ymag 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.ymag; 
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.ymag = value; 
        }
        
        /// <summary>
        /// Z Magnetic field.
        /// </summary>
        public short Zmag 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.zmag; 
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.zmag = value; 
        }
    }   
}
