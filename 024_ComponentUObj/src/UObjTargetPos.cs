/*
 * Keeps a target-position record: three single-precision coordinates followed by two 16-bit
 * values, TmpZ and Hdg, addressed by member ids 0 to 4. InitMetaData builds the queues, the
 * eight-entry metadata tables and a literal command id. The constructor then sets the logging
 * defaults and seeds the log clocks from the time of day. The byte-array accessors move one member
 * between Member and a raw buffer, the object accessors use boxed values, and SetValue(UObjBase)
 * copies the record wholesale.
 */
using System;
using System.Text;

namespace Component.UObj
{
    public class UObjTargetPos : UObjBase
    {
        /// <summary>
        /// With Pack = 1 the record is 4+4+4+2+2 = 16 bytes: X, Y, Z at offsets 0, 4 and 8, then
        /// TmpZ at 12 and Hdg at 14.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public float X;
            public float Y;
            public float Z;
            public UInt16 TmpZ;
            public UInt16 Hdg;
        };

        public MemberVar Member;

        /// <summary>
        /// Every queue slot gets its own MsgData4, and the tx/rx counters start at zero.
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

            // Entries 0 and 1 set bById[0].v to 4 and 8, entries 2 to 7 set bById[0].dwValue
            // alternating 4 and 8, and all second bytes are 'P'; the table size stays eight even
            // though this record has five members.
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

            // Same layout as the transmit table, with 'G' as the second byte of each entry.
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

            this.CmdId = 0x1501;
        }

        public UObjTargetPos() : base(UObjType.UOBJ_TARGETPOS_ID)
        {
            InitMetaData();

            IsLogSave = false;
            LogSaveInterval_mSec = 10;

            logBuf = null;
            logWriter = null;

            // Milliseconds since local midnight: hours × 3600000 + minutes × 60000 + seconds ×
            // 1000 + milliseconds, for example 3723004 at 01:02:03.004.
            prevLogTime_mSec = DateTime.Now.Hour * 3600000 + DateTime.Now.Minute * 60000;
            prevLogTime_mSec += DateTime.Now.Second * 1000 + DateTime.Now.Millisecond;
            curLogTime_mSec = prevLogTime_mSec;
        }

        /// <summary>
        /// The value must start at startIndex with no size prefix. Ids 0 to 2 read four bytes as an
        /// IEEE single, ids 3 and 4 read two bytes unsigned, and ids 5 and above return false.
        /// </summary>
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            if (memId >= 5) return false;

            switch (memId)
            {
                case 0:
                    Member.X = System.BitConverter.ToSingle(newVal, startIndex);
                    break;
                case 1:
                    Member.Y = System.BitConverter.ToSingle(newVal, startIndex);
                    break;
                case 2:
                    Member.Z = System.BitConverter.ToSingle(newVal, startIndex);
                    break;
                case 3:
                    Member.TmpZ = System.BitConverter.ToUInt16(newVal, startIndex);
                    break;
                case 4:
                    Member.Hdg = System.BitConverter.ToUInt16(newVal, startIndex);
                    break;
            }

            return true;
        }

        /// <summary>
        /// Emits a size byte then the raw bytes, returning 5 for the floats and 3 for the 16-bit
        /// members. Example: X = 1.0f writes 4, 0x00, 0x00, 0x80, 0x3F on a little-endian machine.
        /// </summary>
        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            if (memId >= 5) return -1;

            switch (memId)
            {
                case 0:
                    valBuf[startIndex + 0] = 4;
                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(Member.X), 0, valBuf, startIndex + 1, 4);
                    return 5;
                case 1:
                    valBuf[startIndex + 0] = 4;
                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(Member.Y), 0, valBuf, startIndex + 1, 4);
                    return 5;
                case 2:
                    valBuf[startIndex + 0] = 4;
                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(Member.Z), 0, valBuf, startIndex + 1, 4);
                    return 5;
                case 3:
                    valBuf[startIndex + 0] = 2;
                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(Member.TmpZ), 0, valBuf, startIndex + 1, 2);
                    return 3;
                case 4:
                    valBuf[startIndex + 0] = 2;
                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(Member.Hdg), 0, valBuf, startIndex + 1, 2);
                    return 3;
            }

            return 0;
        }

        /// <summary>
        /// The float members require a boxed float: a boxed double such as 1.0 throws
        /// InvalidCastException, as does null. TmpZ and Hdg likewise need a boxed UInt16.
        /// </summary>
        public override bool SetValue(byte memId, object newVal)
        {
            if (memId >= 5) return false;

            switch (memId)
            {
                case 0:
                    Member.X = (float)newVal;
                    break;
                case 1:
                    Member.Y = (float)newVal;
                    break;
                case 2:
                    Member.Z = (float)newVal;
                    break;
                case 3:
                    Member.TmpZ = (UInt16)newVal;
                    break;
                case 4:
                    Member.Hdg = (UInt16)newVal;
                    break;
            }

            return true;
        }

        /// <summary>
        /// Returns 1 after boxing the selected member into valBuf, and -1 for ids 5 and above.
        /// </summary>
        public override int GetValue(byte memId, ref object valBuf)
        {
            if (memId >= 5) return -1;

            switch (memId)
            {
                case 0:
                    valBuf = Member.X;
                    return 1;
                case 1:
                    valBuf = Member.Y;
                    return 1;
                case 2:
                    valBuf = Member.Z;
                    return 1;
                case 3:
                    valBuf = Member.TmpZ;
                    return 1;
                case 4:
                    valBuf = Member.Hdg;
                    return 1;
            }

            return 0;
        }

        /// <summary>
        /// Copies the whole 16-byte struct, keeping X, Y, Z and heading from the same source
        /// snapshot.
        /// </summary>
        public override bool SetValue(UObjBase uobj)
        {
            UObjTargetPos obj = uobj as UObjTargetPos;
            this.Member = obj.Member;
            return true;
        }
    }
}
