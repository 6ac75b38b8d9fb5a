/*
 * Keeps the circle-state record: two 32-bit coordinates, a 32-bit target altitude, three 16-bit
 * values and two single-byte flags, addressed by member ids 0 to 7. The constructor builds the
 * transmit and receive queues, the metadata tables and the command id through InitMetaData, then
 * sets the logging fields. The byte-array SetValue and GetValue move one member at a time between
 * Member and a raw buffer. The object overloads do the same through boxed values.
 * SetValue(UObjBase) copies a whole record from another instance.
 */
using System;
using System.Text;

namespace Component.UObj
{
    using enumMsgId = global::Share.UavEnum.enumMsgId;

    public class UObjCircleState : UObjBase
    {
        /// <summary>
        /// Sequential layout with Pack = 1 keeps the fields in declaration order with no padding,
        /// so the record is 4+4+4+2+2+2+1+1 = 20 bytes; reordering or retyping a field changes that
        /// size and the member-id mapping below.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
            public struct MemberVar
        {
            public Int32 Lat;
            public Int32 Lng;
            public Int32 TargetAlt;
            public UInt16 TargetHdg;
            public UInt16 Radius;
            public UInt16 RepeatNum;
            public byte Clockwise;
            public byte Mode;
        };

        /// <summary>
        /// Holds the current values; member ids 0..7 map to Lat, Lng, TargetAlt, TargetHdg, Radius,
        /// RepeatNum, Clockwise, Mode in that order in every accessor.
        /// </summary>
        public MemberVar Member;

        /// <summary>
        /// Resets the counters and allocates every queue slot with a fresh MsgData4, so later code
        /// can index any slot without finding null; it is called once from the constructor.
        /// </summary>
        private void InitMetaData()
        {
            txCnt = 0;
            rxCnt = 0;
            txError = 0;
            txQueu = new MsgData4[TxQueSize];
            for (int i = 0; i < TxQueSize; i++) txQueu[i] = new MsgData4();

            rxError = 0;
            rxQueu = new MsgData4[RxQueSize];
            for (int i = 0; i < RxQueSize; i++) rxQueu[i] = new MsgData4();

            // The table always has eight entries. Entries 0 and 1 set bById[0].v to 4 and 8;
            // entries 2 to 7 set bById[0].dwValue alternately to 4 and 8. Each entry's second byte
            // is 'P'.
            txMetaData = new MetaData[8];
            for (int i = 0; i < 8; i++) txMetaData[i] = new MetaData();
            txMetaData[0].bById[0].v = 0x4;
            txMetaData[0].bById[1].v = (byte)'P';
            txMetaData[1].bById[0].v = 0x8;
            txMetaData[1].bById[1].v = (byte)'P';
            txMetaData[2].bById[0].dwValue = 4;
            txMetaData[2].bById[1].v = (byte)'P';
            txMetaData[3].bById[0].dwValue = 8;
            txMetaData[3].bById[1].v = (byte)'P';
            txMetaData[4].bById[0].dwValue = 4;
            txMetaData[4].bById[1].v = (byte)'P';
            txMetaData[5].bById[0].dwValue = 8;
            txMetaData[5].bById[1].v = (byte)'P';
            txMetaData[6].bById[0].dwValue = 4;
            txMetaData[6].bById[1].v = (byte)'P';
            txMetaData[7].bById[0].dwValue = 8;
            txMetaData[7].bById[1].v = (byte)'P';

            // Mirrors the transmit table entry for entry, but with 'G' as the second byte.
            rxMetaData = new MetaData[8];
            for (int i = 0; i < 8; i++) rxMetaData[i] = new MetaData();
            rxMetaData[0].bById[0].v = 0x4;
            rxMetaData[0].bById[1].v = (byte)'G';
            rxMetaData[1].bById[0].v = 0x8;
            rxMetaData[1].bById[1].v = (byte)'G';
            rxMetaData[2].bById[0].dwValue = 4;
            rxMetaData[2].bById[1].v = (byte)'G';
            rxMetaData[3].bById[0].dwValue = 8;
            rxMetaData[3].bById[1].v = (byte)'G';
            rxMetaData[4].bById[0].dwValue = 4;
            rxMetaData[4].bById[1].v = (byte)'G';
            rxMetaData[5].bById[0].dwValue = 8;
            rxMetaData[5].bById[1].v = (byte)'G';
            rxMetaData[6].bById[0].dwValue = 4;
            rxMetaData[6].bById[1].v = (byte)'G';
            rxMetaData[7].bById[0].dwValue = 8;
            rxMetaData[7].bById[1].v = (byte)'G';

            this.CmdId = (int)enumMsgId.MSG_CIRCLE_STATE_ID;
        }

        /// <summary>
        /// InitMetaData must run first so the queues and tables exist before any value is set or
        /// read.
        /// </summary>
        public UObjCircleState() : base(UObjType.UOBJ_CIRCLESTATE_ID)
        {
            InitMetaData();

            // Logging starts disabled with no buffer or writer attached; the 10 ms interval only
            // takes effect once IsLogSave is turned on elsewhere.
            IsLogSave = false;
            LogSaveInterval_mSec = 10;

            logBuf = null;
            logWriter = null;
        }

        /// <summary>
        /// Decodes the raw value starting exactly at startIndex in the machine byte order of
        /// BitConverter. There is no leading size byte, unlike the layout GetValue writes, so a
        /// caller feeding GetValue output back must pass startIndex + 1. Returns false for ids 8
        /// and above without touching Member.
        /// </summary>
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            if (memId >= 8) return false;

            switch (memId)
            {
                case 0:
                    Member.Lat = System.BitConverter.ToInt32(newVal, startIndex);
                    break;
                case 1:
                    Member.Lng = System.BitConverter.ToInt32(newVal, startIndex);
                    break;
                case 2:
                    Member.TargetAlt = System.BitConverter.ToInt32(newVal, startIndex);
                    break;
                case 3:
                    Member.TargetHdg = System.BitConverter.ToUInt16(newVal, startIndex);
                    break;
                case 4:
                    Member.Radius = System.BitConverter.ToUInt16(newVal, startIndex);
                    break;
                case 5:
                    Member.RepeatNum = System.BitConverter.ToUInt16(newVal, startIndex);
                    break;
                case 6:
                    // The single-byte members copy one byte as-is. They need only
                    // newVal[startIndex] to exist, whereas the 4- and 2-byte cases throw if fewer
                    // bytes remain.
                    Member.Clockwise = newVal[startIndex + 0];
                    break;
                case 7:
                    Member.Mode = newVal[startIndex + 0];
                    break;
            }

            return true;
        }

        /// <summary>
        /// Writes a size byte followed by the value bytes and returns the total written, or -1 for
        /// ids 8 and above. Example: with Radius = 300, id 4 writes 2, then 0x2C 0x01 on a
        /// little-endian machine, and returns 3.
        /// </summary>
        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            if (memId >= 8) return -1;
            switch (memId)
            {
                case 0:
                    valBuf[startIndex + 0] = 4;
                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(Member.Lat), 0, valBuf, startIndex + 1, 4);
                    return 5;
                case 1:
                    valBuf[startIndex + 0] = 4;
                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(Member.Lng), 0, valBuf, startIndex + 1, 4);
                    return 5;
                case 2:
                    valBuf[startIndex + 0] = 4;
                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(Member.TargetAlt), 0, valBuf, startIndex + 1, 4);
                    return 5;
                case 3:
                    valBuf[startIndex + 0] = 2;
                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(Member.TargetHdg), 0, valBuf, startIndex + 1, 2);
                    return 3;
                case 4:
                    valBuf[startIndex + 0] = 2;
                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(Member.Radius), 0, valBuf, startIndex + 1, 2);
                    return 3;
                case 5:
                    valBuf[startIndex + 0] = 2;
                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(Member.RepeatNum), 0, valBuf, startIndex + 1, 2);
                    return 3;
                case 6:
                    valBuf[startIndex + 0] = 1;
                    valBuf[startIndex + 1] = Member.Clockwise;
                    return 2;
                case 7:
                    valBuf[startIndex + 0] = 1;
                    valBuf[startIndex + 1] = Member.Mode;
                    return 2;
            }
            // Not reached for ids 0..7, since the guard has already rejected every other id.
            return 0;
        }

        /// <summary>
        /// Each cast is an unboxing conversion, so newVal must box exactly the member's type. A
        /// boxed int passed for TargetHdg throws InvalidCastException, as does null.
        /// </summary>
        public override bool SetValue(byte memId, object newVal)
        {
            if (memId > 7) return false;

            switch (memId)
            {
                case 0:
                    Member.Lat = (Int32)newVal;
                    break;
                case 1:
                    Member.Lng = (Int32)newVal;
                    break;
                case 2:
                    Member.TargetAlt = (Int32)newVal;
                    break;
                case 3:
                    Member.TargetHdg = (UInt16)newVal;
                    break;
                case 4:
                    Member.Radius = (UInt16)newVal;
                    break;
                case 5:
                    Member.RepeatNum = (UInt16)newVal;
                    break;
                case 6:
                    Member.Clockwise = (byte)newVal;
                    break;
                case 7:
                    Member.Mode = (byte)newVal;
                    break;
            }

            return true;
        }

        /// <summary>
        /// Returns 1 after storing the boxed member in valBuf, and -1 for ids above 7; the caller
        /// must unbox with the exact member type.
        /// </summary>
        public override int GetValue(byte memId, ref object valBuf)
        {
            if (memId > 7) return -1;

            switch (memId)
            {
                case 0:
                    valBuf = Member.Lat;
                    return 1;
                case 1:
                    valBuf = Member.Lng;
                    return 1;
                case 2:
                    valBuf = Member.TargetAlt;
                    return 1;
                case 3:
                    valBuf = Member.TargetHdg;
                    return 1;
                case 4:
                    valBuf = Member.Radius;
                    return 1;
                case 5:
                    valBuf = Member.RepeatNum;
                    return 1;
                case 6:
                    valBuf = Member.Clockwise;
                    return 1;
                case 7:
                    valBuf = Member.Mode;
                    return 1;
            }

            return 0;
        }
        
        /// <summary>
        /// Member is a struct, so this assignment copies all 20 bytes at once, and later changes to
        /// either object do not affect the other.
        /// </summary>
        public override bool SetValue(UObjBase uobj)
        {
            var obj = uobj as UObjCircleState;
            this.Member = obj.Member;
            return true;
        }
    }
}
