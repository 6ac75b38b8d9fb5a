/*
 * Holds one battery status message and converts it to and from a fixed byte layout of at most 55
 * bytes. Deserialize reads the scalar fields, ten cell values and ten id bytes in order, and
 * zeroes any field or element that a short payload does not reach. Serialize writes the same order
 * back in full, low byte first, and returns the byte count. The two arrays belong to the object
 * and are filled in place, so values written through CellVot or Id are the ones Serialize emits.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Mav2CommonEnum;

namespace CameraControl
{
    public class BatteryStatusPayload : IPayload
    {
        /// <summary>
        /// 55 is the sum of the field sizes: 8 + 2 + 10*2 cells + 6*2 + 10 id bytes + 3 single
        /// bytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetMaxByteSize()
        {
            return 55;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            // Each check adds the field size to the absolute position in buffer and compares the
            // result with the payload's end, offset + payloadSize. A field that does not fit is
            // set to zero and the position is not advanced.
            var currentConsumed = offset;
            payloadSize += offset;
            // Worked case: payloadSize 20 at offset 0 reads TimeUsec from bytes 0 to 7, Voltages
            // from 8 to 9 and cells 0 to 4 from 10 to 19; cells 5 to 9 and every later field
            // become zero.
            if (currentConsumed + 8 > payloadSize)
                TimeUsec = 0;
            else
            {
                TimeUsec = BitConverter.ToUInt64(buffer, currentConsumed);
                currentConsumed += 8;
            }
            if (currentConsumed + 2 > payloadSize)
                Voltages = 0; //default:0
            else
            {
                Voltages = BitConverter.ToUInt16(buffer, currentConsumed);
                currentConsumed += 2;
            }
            // Cells from the first that does not fit on are set to zero, like the other fields.
            for(var i = 0; i < 10; i++)
            {
                if (currentConsumed + 2 > payloadSize)
                    cellVot[i] = 0; //default:0
                else
                {
                    cellVot[i] = BitConverter.ToUInt16(buffer, currentConsumed);
                    currentConsumed += 2;
                }
            } 
            if (currentConsumed + 2 > payloadSize)
                CurrentBattery = 0; //default:0
            else
            {
                CurrentBattery = BitConverter.ToUInt16(buffer, currentConsumed);
                currentConsumed += 2;
            }
            if (currentConsumed + 2 > payloadSize)
                Temperature = 0; //default:0
            else
            {
                // Read as signed, so a stored 0xFFFB comes back as -5.
                Temperature = BitConverter.ToInt16(buffer, currentConsumed);
                currentConsumed += 2;
            }
            if (currentConsumed + 2 > payloadSize)
                CapacityFull = 0; //default:0
            else
            {
                CapacityFull = BitConverter.ToUInt16(buffer, currentConsumed);
                currentConsumed += 2;
            }
            if (currentConsumed + 2 > payloadSize)
                CapacityRemaining = 0; //default:0
            else
            {
                CapacityRemaining = BitConverter.ToUInt16(buffer, currentConsumed);
                currentConsumed += 2;
            }
            if (currentConsumed + 2 > payloadSize)
                ChargeCount = 0; //default:0
            else
            {
                ChargeCount = BitConverter.ToUInt16(buffer, currentConsumed);
                currentConsumed += 2;
            }
            if (currentConsumed + 2 > payloadSize)
                DischargeCount = 0; //default:0
            else
            {
                DischargeCount = BitConverter.ToUInt16(buffer, currentConsumed);
                currentConsumed += 2;
            }
            // Works like the cell loop: id bytes past the end of a short payload are zero.
            for (var i = 0; i < 10; i++)
            {
                if (currentConsumed + 1 > payloadSize)
                    id[i] = 0; //default:0
                else
                {
                    id[i] = buffer[currentConsumed];
                    currentConsumed += 1;
                }
            }
            if (currentConsumed + 1 > payloadSize)
                Type = (MavBatteryType)0; //default:(EnumDefaultType)0
            else
            {
                // Any byte value is cast to the enum, including ones with no named member; the
                // same holds for ChargeState.
                Type = (MavBatteryType)buffer[currentConsumed];
                currentConsumed += 1;
            }
            if (currentConsumed + 1 > payloadSize)
                CapacityPercent = 0;
            else
            {
                CapacityPercent = buffer[currentConsumed];
                currentConsumed += 1;
            }
            if (currentConsumed + 1 > payloadSize)
                ChargeState = (MavBatteryChargeState)0; //default:(EnumDefaultType)0
            else
            {
                ChargeState = (MavBatteryChargeState)buffer[currentConsumed];
                currentConsumed += 1;
            }
        }

        /// <summary>
        /// Writes all 55 bytes without checking the buffer's length, so the caller must leave that
        /// much room after index.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Serialize(byte[] buffer, int index)
        {
            // The array is fixed at 10 entries, so val is 9 and the loop writes 20 bytes.
            var val = CellVot.Length - 1;
            var currentConsumed = index;
            buffer[currentConsumed] = (byte)(TimeUsec >> 0);
            buffer[currentConsumed + 1] = (byte)(TimeUsec >> 8);
            buffer[currentConsumed + 2] = (byte)(TimeUsec >> 16);
            buffer[currentConsumed + 3] = (byte)(TimeUsec >> 24);
            buffer[currentConsumed + 4] = (byte)(TimeUsec >> 32);
            buffer[currentConsumed + 5] = (byte)(TimeUsec >> 40);
            buffer[currentConsumed + 6] = (byte)(TimeUsec >> 48);
            buffer[currentConsumed + 7] = (byte)(TimeUsec >> 56);
            currentConsumed += 8;
            buffer[currentConsumed] = ((byte)(Voltages >> 0));
            buffer[currentConsumed + 1] = ((byte)(Voltages >> 8));
            currentConsumed += 2;
            for(var i = 0; i <= val; i++)
            {
                buffer[currentConsumed] = (byte)(cellVot[i] >> 0);
                buffer[currentConsumed + 1] = (byte)(cellVot[i] >> 8);
                currentConsumed += 2;
            }
            buffer[currentConsumed] = ((byte)(CurrentBattery >> 0));
            buffer[currentConsumed + 1] = ((byte)(CurrentBattery >> 8));
            currentConsumed += 2;
            // The cast to ushort keeps the two's complement bits: -5 becomes 0xFFFB and is written
            // as FB then FF, which Deserialize reads back as -5.
            buffer[currentConsumed] = (byte)((ushort)Temperature >> 0);
            buffer[currentConsumed + 1] = (byte)((ushort)Temperature >> 8);
            currentConsumed += 2;
            buffer[currentConsumed] = ((byte)(CapacityFull >> 0));
            buffer[currentConsumed + 1] = ((byte)(CapacityFull >> 8));
            currentConsumed += 2;
            buffer[currentConsumed] = ((byte)(CapacityRemaining >> 0));
            buffer[currentConsumed + 1] = ((byte)(CapacityRemaining >> 8));
            currentConsumed += 2;
            buffer[currentConsumed] = ((byte)(ChargeCount >> 0));
            buffer[currentConsumed + 1] = ((byte)(ChargeCount >> 8));
            currentConsumed += 2;
            buffer[currentConsumed] = ((byte)(DischargeCount >> 0));
            buffer[currentConsumed + 1] = ((byte)(DischargeCount >> 8));
            currentConsumed += 2;
            // Reuses val for the id array, giving 9 and so 10 single bytes.
            val = Id.Length - 1;
            for (var i = 0; i <= val; i++)
            {
                buffer[currentConsumed] = (byte)(id[i] >> 0);
                currentConsumed += 1;
            }
            buffer[currentConsumed] = ((byte)((byte)Type >> 0));
            currentConsumed += 1;
            buffer[currentConsumed] = ((byte)(CapacityPercent >> 0));
            currentConsumed += 1;
            buffer[currentConsumed] = ((byte)((byte)ChargeState >> 0));
            currentConsumed += 1;
            // Always 55, the same as GetMaxByteSize.
            return currentConsumed - index;
        }

        public ulong TimeUsec { get; set; }

        public ushort Voltages { get; set; }

        /// <summary>
        /// readonly, so the reference that CellVot returns stays the one Deserialize and Serialize
        /// use.
        /// </summary>
        private readonly ushort[] cellVot = new ushort[10];

        public ushort[] CellVot
        {
            get { return cellVot; }

            set
            {

                // A shorter array replaces only the leading cells; a 4-element value changes cells
                // 0 to 3 and keeps 4 to 9. A null value throws NullReferenceException when Length
                // is read.
                if (value.Length > GetCellVotMaxItemsCount())
                    throw new System.IndexOutOfRangeException("Value array length is longer than allowed. Max:" + GetCellVotMaxItemsCount());

                value.CopyTo(cellVot, 0);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetCellVotMaxItemsCount()
        {
            return 10;
        }

        public ushort CurrentBattery { get; set; }

        public short Temperature { get; set; }

        public ushort CapacityFull { get; set; }

        public ushort CapacityRemaining { get; set; }

        public ushort ChargeCount { get; set; }

        public ushort DischargeCount { get; set; }

        /// <summary>
        /// Has no setter: callers fill the 10 bytes in place through the returned reference.
        /// </summary>
        private readonly byte[] id = new byte[10];

        public byte[] Id
        {
            get { return id; }
        }

        public MavBatteryType Type { get; set; }

        public byte CapacityPercent { get; set; }

        public MavBatteryChargeState ChargeState { get; set; }
    }
}
