/*
 * Holds the two rail voltages and the status flags, and converts them to and from a 6-byte wire
 * form made of three 2-byte values. Deserialize and Serialize share the same offsets (0, 2 and 4),
 * which must stay in step with GetMaxByteSize.
 */
using System;
using System.Runtime.CompilerServices;
using Mav2CommonEnum;

namespace CameraControl
{
    public class PowerStatusPayload : IPayload
    {
        private ushort _vcc;

        private ushort _vservo;

        private MavPowerStatus _flags;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetMaxByteSize()
        {
            // Three 2-byte fields: 2 + 2 + 2 = 6.
            return 6;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            int actualIdx;
            int actualOffset;
            actualOffset = 6;
            // With fewer than 6 bytes past offset, the available bytes are copied into a
            // zero-filled 6-byte array. Example: 4 bytes at offset 0 decode Vcc and Vservo, and
            // Flags becomes 0.
            if (actualOffset + offset > buffer.Length)
            {
                actualIdx = buffer.Length - offset;
                byte[] destinationArray = new byte[actualOffset];
                Array.Copy(buffer, offset, destinationArray, 0, (actualIdx < 0) ? 0 : actualIdx);
                buffer = destinationArray;
                offset = 0;
            }
            Vcc = buffer.ByteArrayToStructure<ushort>(offset);
            Vservo = buffer.ByteArrayToStructure<ushort>(offset + 2);
            // The flags travel as a 2-byte value and are cast to the enum without checking which
            // bits are set.
            Flags = (MavPowerStatus)buffer.ByteArrayToStructure<ushort>(offset + 4);
        }

        /// <summary>
        /// No length is checked, so the caller must supply index + 6 bytes. BitConverter writes in
        /// the host's byte order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes(Vcc).CopyTo(buffer, index);
            BitConverter.GetBytes(Vservo).CopyTo(buffer, index + 2);
            BitConverter.GetBytes((ushort)Flags).CopyTo(buffer, index + 4);
            return 6;
        }

        /// <summary>
        /// 5V rail voltage in millivolts
        /// </summary>
        public ushort Vcc
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _vcc; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _vcc = value; }
        }

        /// <summary>
        /// Servo rail voltage in millivolts
        /// </summary>
        public ushort Vservo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _vservo; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _vservo = value; }
        }

        /// <summary>
        /// Bitmap of power supply status flags.
        /// </summary>
        public MavPowerStatus Flags
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _flags; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _flags = value; }
        }
    }
}
