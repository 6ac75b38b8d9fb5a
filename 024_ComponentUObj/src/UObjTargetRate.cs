/*
 * Keeps a target-rate record of three signed 16-bit values, Roll, Pitch and Yaw, addressed by
 * member ids 0 to 2. The constructor calls InitMetaData for the queues, metadata tables and
 * literal command id, then sets the logging defaults and seeds the log clocks from the time of
 * day. The byte-array accessors convert one member to or from a raw buffer, the object accessors
 * use boxed Int16 values, and SetValue(UObjBase) copies the record.
 */
using System;
using System.Text;

namespace Component.UObj
{
    public class UObjTargetRate : UObjBase
    {
        /// <summary>
        /// Packed sequential layout puts Roll, Pitch and Yaw at offsets 0, 2 and 4, 6 bytes in all.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public Int16 Roll;
            public Int16 Pitch;
            public Int16 Yaw;
        };

        public MemberVar Member;

        /// <summary>
        /// Allocates each queue slot and fills the eight metadata entries per direction before any
        /// value is handled.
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
            // alternating 4 and 8, and each entry's second byte is 'P'.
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

            // The receive table mirrors the transmit entries, with 'G' as the second byte.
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

            this.CmdId = 0x1503;
        }

        public UObjTargetRate() : base(UObjType.UOBJ_TARGETRATE_ID)
        {
            InitMetaData();

            IsLogSave = false;
            LogSaveInterval_mSec = 10;

            logBuf = null;
            logWriter = null;

            // Seeds both log clocks with milliseconds since local midnight, for example 3723004 at
            // 01:02:03.004, so the first interval measured starts from construction.
            prevLogTime_mSec = DateTime.Now.Hour * 3600000 + DateTime.Now.Minute * 60000;
            prevLogTime_mSec += DateTime.Now.Second * 1000 + DateTime.Now.Millisecond;
            curLogTime_mSec = prevLogTime_mSec;
        }

        /// <summary>
        /// All three members are signed, unlike the attitude record whose Yaw is unsigned. Two
        /// bytes are read at startIndex in machine byte order, and ids 3 and above return false.
        /// </summary>
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            if (memId >= 3) return false;

            switch (memId)
            {
                case 0:
                    Member.Roll = System.BitConverter.ToInt16(newVal, startIndex);
                    break;
                case 1:
                    Member.Pitch = System.BitConverter.ToInt16(newVal, startIndex);
                    break;
                case 2:
                    Member.Yaw = System.BitConverter.ToInt16(newVal, startIndex);
                    break;
            }
            return true;
        }

        /// <summary>
        /// Writes size byte 2 and the two value bytes, returning 3. Example: Yaw = -2 writes 2,
        /// 0xFE, 0xFF on a little-endian machine. Ids 3 and above return -1.
        /// </summary>
        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            if (memId >= 3) return -1;

            switch (memId)
            {
                case 0:
                    valBuf[startIndex + 0] = 2;
                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(Member.Roll), 0, valBuf, startIndex + 1, 2);
                    return 3;
                case 1:
                    valBuf[startIndex + 0] = 2;
                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(Member.Pitch), 0, valBuf, startIndex + 1, 2);
                    return 3;
                case 2:
                    valBuf[startIndex + 0] = 2;
                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(Member.Yaw), 0, valBuf, startIndex + 1, 2);
                    return 3;
            }

            return 0;
        }

        /// <summary>
        /// Each member needs a boxed Int16; a boxed int such as the literal 5 throws
        /// InvalidCastException on unboxing, as does null.
        /// </summary>
        public override bool SetValue(byte memId, object newVal)
        {
            if (memId > 3) return false;

            switch (memId)
            {
                case 0:
                    Member.Roll = (Int16)newVal;
                    break;
                case 1:
                    Member.Pitch = (Int16)newVal;
                    break;
                case 2:
                    Member.Yaw = (Int16)newVal;
                    break;
            }
            return true;
        }

        /// <summary>
        /// Boxes the chosen rate into valBuf and returns 1 for ids 0 to 2.
        /// </summary>
        public override int GetValue(byte memId, ref object valBuf)
        {
            if (memId > 3) return -1;

            switch (memId)
            {
                case 0:
                    valBuf = Member.Roll;
                    return 1;
                case 1:
                    valBuf = Member.Pitch;
                    return 1;
                case 2:
                    valBuf = Member.Yaw;
                    return 1;
            }

            return 0;
        }

        /// <summary>
        /// Struct assignment copies all three rates at once, so this instance holds its own copy
        /// afterwards.
        /// </summary>
        public override bool SetValue(UObjBase uobj)
        {
            UObjTargetRate obj = uobj as UObjTargetRate;
            this.Member = obj.Member;
            return true;
        }
    }
}
