/*
 * Carries a target system, a target component, a length byte and a fixed 110-byte data block, and
 * converts them to and from a 113-byte wire form. Deserialize always allocates a fresh 110-byte
 * Data array. Serialize and GetMaxByteSize work from whatever array Data currently holds.
 */
using System;
using System.Runtime.CompilerServices;

namespace CameraControl
{
    public class GpsInjectDataPayload : IPayload
    {
        private byte _targetSystem;

        private byte _targetComponent;

        private byte _len;

        /// <summary>
        /// Starts at the 110-item capacity that GetDataMaxItemsCount reports.
        /// </summary>
        private byte[] _data = new byte[110];

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetMaxByteSize()
        {
            // Follows the current Data length, giving 3 + 110 = 113 by default. The byte cast
            // keeps only the low eight bits if the sum passes 255.
            return unchecked((byte)(3 + _data.Length));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            int actualIdx;
            int actualOffset;
            // These three header bytes are read from the caller's buffer before any padding
            // happens, so they need offset + 3 bytes to be present.
            TargetSystem = buffer.ByteArrayToStructure<byte>(offset);
            TargetComponent = buffer.ByteArrayToStructure<byte>(offset + 1);
            Len = buffer.ByteArrayToStructure<byte>(offset + 2);
            actualOffset = 113;
            // If fewer than 113 bytes follow offset, the available ones go into a zero-filled
            // 113-byte array, so the missing tail of Data reads as zero.
            if (actualOffset + offset > buffer.Length)
            {
                actualIdx = buffer.Length - offset;
                byte[] destinationArray = new byte[actualOffset];
                Array.Copy(buffer, offset, destinationArray, 0, (actualIdx < 0) ? 0 : actualIdx);
                buffer = destinationArray;
                offset = 0;
            }
            Data = new byte[110];
            // All 110 bytes are copied regardless of Len; Len is only stored as it was read.
            Array.Copy(buffer, offset + 3, Data, 0, Data.Length);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Serialize(byte[] buffer, int index)
        {
            buffer[index] = TargetSystem;
            buffer[index + 1] = TargetComponent;
            buffer[index + 2] = Len;
            // Data is written from index + 3, and the returned 113 does not depend on Len.
            Data.Resize(110).CopyTo(buffer, index + 3);
            return 113;
        }

        public byte TargetSystem
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _targetSystem; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _targetSystem = value; }
        }

        public byte TargetComponent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _targetComponent; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _targetComponent = value; }
        }

        public byte Len
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _len; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _len = value; }
        }

        public byte[] Data
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _data; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _data = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetDataMaxItemsCount()
        {
            return 110;
        }
    }
}
