/*
 * Holds the fields of one autopilot version message and converts them to and from a flat byte
 * layout of at most 78 bytes. Deserialize reads the fields in a fixed order from a slice of a
 * buffer and copes with a payload that is cut short. Serialize writes the same order back and
 * always writes the full 78 bytes. Eight integer properties carry plain values, while four
 * fixed-size byte arrays belong to the object and are changed in place rather than replaced, so
 * the same arrays are read and written across calls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Mav2CommonEnum;

namespace CameraControl
{
    public class AutopilotVersionPayload : IPayload
    {
        /// <summary>
        /// 78 is the sum of the sizes Serialize writes: 8+8+4*4+2+2 = 36 bytes of integers, then
        /// 8+8+8+18 = 42 bytes of arrays.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetMaxByteSize()
        {
            return 78;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            // The payload ends at offset + payloadSize. A field that would end past it is zeroed,
            // and the position stays where it is.
            var currentConsumed = offset;
            // From here payloadSize is an absolute end index, not a length; for example offset 6
            // and payloadSize 78 give an end of 84.
            payloadSize += offset;
            if (currentConsumed + 8 > payloadSize)
                Capabilities = (MavProtocolCapability)0; //default:(EnumDefaultType)0
            else
            {
                // The raw 64-bit value is cast to the enum as it stands, so bit patterns with no
                // named member are kept.
                Capabilities = (MavProtocolCapability)BitConverter.ToUInt64(buffer, currentConsumed);
                currentConsumed += 8;
            }
            if (currentConsumed + 8 > payloadSize)
                Uid = 0; //default:0
            else
            {
                Uid = BitConverter.ToUInt64(buffer, currentConsumed);
                currentConsumed += 8;
            }
            if (currentConsumed + 4 > payloadSize)
                FlightSwVersion = 0; //default:0
            else
            {
                FlightSwVersion = BitConverter.ToUInt32(buffer, currentConsumed);
                currentConsumed += 4;
            }
            if (currentConsumed + 4 > payloadSize)
                MiddlewareSwVersion = 0; //default:0
            else
            {
                MiddlewareSwVersion = BitConverter.ToUInt32(buffer, currentConsumed);
                currentConsumed += 4;
            }
            if (currentConsumed + 4 > payloadSize)
                OsSwVersion = 0; //default:0
            else
            {
                OsSwVersion = BitConverter.ToUInt32(buffer, currentConsumed);
                currentConsumed += 4;
            }
            if (currentConsumed + 4 > payloadSize)
                BoardVersion = 0; //default:0
            else
            {
                BoardVersion = BitConverter.ToUInt32(buffer, currentConsumed);
                currentConsumed += 4;
            }
            if (currentConsumed + 2 > payloadSize)
                VendorId = 0; //default:0
            else
            {
                VendorId = BitConverter.ToUInt16(buffer, currentConsumed);
                currentConsumed += 2;
            }
            if (currentConsumed + 2 > payloadSize)
                ProductId = 0; //default:0
            else
            {
                ProductId = BitConverter.ToUInt16(buffer, currentConsumed);
                currentConsumed += 2;
            }
            // Unlike the integer fields, the byte arrays are not cleared when input runs out: the
            // loop breaks and entries it does not reach keep whatever this object held before. For
            // example, payloadSize 40 at offset 0 fills the integers from bytes 0 to 35, copies 4
            // bytes into flightCustomVersion, and leaves the rest of it and the other three arrays
            // untouched.
            for (var i = 0; i < 8; i++)
            {
                if (currentConsumed + 1 > payloadSize)
                    break;
                else
                {
                    flightCustomVersion[i] = buffer[currentConsumed];
                    currentConsumed += 1;
                }
            }
            for (var i = 0; i < 8; i++)
            {
                if (currentConsumed + 1 > payloadSize)
                    break;
                else
                {
                    middlewareCustomVersion[i] = buffer[currentConsumed];
                    currentConsumed += 1;
                }
            }
            for (var i = 0; i < 8; i++)
            {
                if (currentConsumed + 1 > payloadSize)
                    break;
                else
                {
                    osCustomVersion[i] = buffer[currentConsumed];
                    currentConsumed += 1;
                }
            }
            // uid2 comes last, so it is the first field lost when a payload is shorter than 78
            // bytes.
            for (var i = 0; i < 18; i++)
            {
                if (currentConsumed + 1 > payloadSize)
                    break;
                else
                {
                    uid2[i] = buffer[currentConsumed];
                    currentConsumed += 1;
                }
            }
        }

        /// <summary>
        /// Does not check the buffer's length: the buffer needs 78 free bytes from index on, or
        /// writing past its end throws IndexOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Serialize(byte[] buffer, int index)
        {
            var currentConsumed = index;
            // Each multi-byte integer is written low byte first, one shifted byte at a time, so
            // the byte order does not depend on the machine.
            buffer[currentConsumed] = (byte)((ulong)Capabilities >> 0);
            buffer[currentConsumed + 1] = (byte)((ulong)Capabilities >> 8);
            buffer[currentConsumed + 2] = (byte)((ulong)Capabilities >> 16);
            buffer[currentConsumed + 3] = (byte)((ulong)Capabilities >> 24);
            buffer[currentConsumed + 4] = (byte)((ulong)Capabilities >> 32);
            buffer[currentConsumed + 5] = (byte)((ulong)Capabilities >> 40);
            buffer[currentConsumed + 6] = (byte)((ulong)Capabilities >> 48);
            buffer[currentConsumed + 7] = (byte)((ulong)Capabilities >> 56);
            currentConsumed += 8;
            buffer[currentConsumed] = (byte)(Uid >> 0);
            buffer[currentConsumed + 1] = (byte)(Uid >> 8);
            buffer[currentConsumed + 2] = (byte)(Uid >> 16);
            buffer[currentConsumed + 3] = (byte)(Uid >> 24);
            buffer[currentConsumed + 4] = (byte)(Uid >> 32);
            buffer[currentConsumed + 5] = (byte)(Uid >> 40);
            buffer[currentConsumed + 6] = (byte)(Uid >> 48);
            buffer[currentConsumed + 7] = (byte)(Uid >> 56);
            currentConsumed += 8;
            buffer[currentConsumed] = (byte)(FlightSwVersion >> 0);
            buffer[currentConsumed + 1] = (byte)(FlightSwVersion >> 8);
            buffer[currentConsumed + 2] = (byte)(FlightSwVersion >> 16);
            buffer[currentConsumed + 3] = (byte)(FlightSwVersion >> 24);
            currentConsumed += 4;
            buffer[currentConsumed] = (byte)(MiddlewareSwVersion >> 0);
            buffer[currentConsumed + 1] = (byte)(MiddlewareSwVersion >> 8);
            buffer[currentConsumed + 2] = (byte)(MiddlewareSwVersion >> 16);
            buffer[currentConsumed + 3] = (byte)(MiddlewareSwVersion >> 24);
            currentConsumed += 4;
            buffer[currentConsumed] = (byte)(OsSwVersion >> 0);
            buffer[currentConsumed + 1] = (byte)(OsSwVersion >> 8);
            buffer[currentConsumed + 2] = (byte)(OsSwVersion >> 16);
            buffer[currentConsumed + 3] = (byte)(OsSwVersion >> 24);
            currentConsumed += 4;
            buffer[currentConsumed] = (byte)(BoardVersion >> 0);
            buffer[currentConsumed + 1] = (byte)(BoardVersion >> 8);
            buffer[currentConsumed + 2] = (byte)(BoardVersion >> 16);
            buffer[currentConsumed + 3] = (byte)(BoardVersion >> 24);
            currentConsumed += 4;
            buffer[currentConsumed] = ((byte)(VendorId >> 0));
            buffer[currentConsumed + 1] = ((byte)(VendorId >> 8));
            currentConsumed += 2;
            buffer[currentConsumed] = ((byte)(ProductId >> 0));
            buffer[currentConsumed + 1] = ((byte)(ProductId >> 8));
            currentConsumed += 2;
            // Copies the whole backing array; its length is fixed at 8 because the setter copies
            // into it and never replaces it.
            FlightCustomVersion.CopyTo(buffer, currentConsumed);
            currentConsumed += 8;
            MiddlewareCustomVersion.CopyTo(buffer, currentConsumed);
            currentConsumed += 8;
            OsCustomVersion.CopyTo(buffer, currentConsumed);
            currentConsumed += 8;
            Uid2.CopyTo(buffer, currentConsumed);
            currentConsumed += 18;
            // Always 78 here, the same as GetMaxByteSize, since every field is written whatever
            // its value.
            return currentConsumed - index;
        }

        public MavProtocolCapability Capabilities { get; set; }

        public ulong Uid { get; set; }

        public uint FlightSwVersion { get; set; }

        public uint MiddlewareSwVersion { get; set; }

        public uint OsSwVersion { get; set; }

        public uint BoardVersion { get; set; }

        public ushort VendorId { get; set; }

        public ushort ProductId { get; set; }

        /// <summary>
        /// Not readonly, but nothing here assigns it again after construction, so the reference
        /// that the getter hands out stays valid.
        /// </summary>
        private byte[] flightCustomVersion = new byte[8];

        public byte[] FlightCustomVersion
        {
            get { return flightCustomVersion; }

            set
            {

                // A shorter value overwrites only the leading bytes; a 3-byte array changes
                // indices 0 to 2 and leaves 3 to 7 as they were. A null value throws
                // NullReferenceException when Length is read.
                if (value.Length > GetFlightCustomVersionMaxItemsCount())
                    throw new System.IndexOutOfRangeException("Value array length is longer than allowed. Max:" + GetFlightCustomVersionMaxItemsCount());

                value.CopyTo(flightCustomVersion, 0);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetFlightCustomVersionMaxItemsCount()
        {
            return 8;
        }

        /// <summary>
        /// Has no setter: callers change the contents through the returned reference, and Serialize
        /// then writes those contents.
        /// </summary>
        private readonly byte[] middlewareCustomVersion = new byte[8];

        public byte[] MiddlewareCustomVersion
        {
            get { return middlewareCustomVersion; }
        }

        private readonly byte[] osCustomVersion = new byte[8];

        public byte[] OsCustomVersion
        {
            get { return osCustomVersion; }
        }

        private readonly byte[] uid2 = new byte[18];

        public byte[] Uid2
        {
            get { return uid2; }
        }
    }
}
