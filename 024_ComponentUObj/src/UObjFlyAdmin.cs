/*
 * Keeps the fly-admin record: four 16-bit counters or steps plus two single-byte fields, addressed
 * by member ids 0 to 5. InitMetaData builds the queues, the eight-entry transmit and receive
 * metadata tables and the command id. The constructor then stamps the log clocks with the
 * milliseconds elapsed since local midnight. The byte-array accessors convert one member to or
 * from a raw buffer, the object accessors use boxed values, and SetValue(UObjBase) copies the
 * whole record from another instance.
 */
using System;
using System.Text;

namespace Component.UObj
{
    using enumMsgId = global::Share.UavEnum.enumMsgId;

    public class UObjFlyAdmin : UObjBase
    {
        /// <summary>
        /// Pack = 1 with sequential layout gives 2+2+2+2+1+1 = 10 bytes with no padding, in
        /// declaration order.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public UInt16 TotalCnt;
            public UInt16 EndStep;
            public UInt16 PrevStep;
            public UInt16 CurStep;
            public byte Status;
            public byte CurPTN;
        }

        /// <summary>
        /// Member ids map to TotalCnt (0), EndStep (1), PrevStep (2), CurStep (3), Status (4) and
        /// CurPTN (5).
        /// </summary>
        public MemberVar Member;

        /// <summary>
        /// Fills every queue slot with its own MsgData4 instance and zeroes the counters before any
        /// traffic is counted.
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

            // Eight transmit entries regardless of this record's six members: entries 0 and 1 set
            // bById[0].v to 4 and 8, entries 2 to 7 set bById[0].dwValue alternating 4 and 8, and
            // each entry gets 'P' as its second byte.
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

            // Receive entries follow the same pattern as the transmit ones, with 'G' as the second
            // byte.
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

            this.CmdId = (int)enumMsgId.MSG_FLY_ADMIN_ID;
        }

        public UObjFlyAdmin() : base(UObjType.UOBJ_FLYADMIN_ID)
        {
            InitMetaData();

            // Logging starts off with no buffer or writer; the 10 ms interval matters only once
            // IsLogSave is enabled.
            IsLogSave = false;
            LogSaveInterval_mSec = 10;

            logBuf = null;
            logWriter = null;

            // Milliseconds since local midnight. Example: at 01:02:03.004 this gives 3600000 +
            // 120000, then adds 3000 + 4, for 3723004. The current log time starts equal to it, so
            // the first measured gap is zero.
            prevLogTime_mSec = DateTime.Now.Hour * 3600000 + DateTime.Now.Minute * 60000;
            prevLogTime_mSec += DateTime.Now.Second * 1000 + DateTime.Now.Millisecond;
            curLogTime_mSec = prevLogTime_mSec;
        }

        /// <summary>
        /// Reads the value beginning at startIndex with no size prefix, in BitConverter's machine
        /// byte order. Ids 0 to 3 need two bytes and ids 4 and 5 need one; ids 6 and above return
        /// false.
        /// </summary>
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            if (memId >= 6) return false;
            switch (memId)
            {
                case 0:
                    Member.TotalCnt = System.BitConverter.ToUInt16(newVal, startIndex);
                    break;
                case 1:
                    Member.EndStep = System.BitConverter.ToUInt16(newVal, startIndex);
                    break;
                case 2:
                    Member.PrevStep = System.BitConverter.ToUInt16(newVal, startIndex);
                    break;
                case 3:
                    Member.CurStep = System.BitConverter.ToUInt16(newVal, startIndex);
                    break;
                case 4:
                    Member.Status = newVal[startIndex + 0];
                    break;
                case 5:
                    Member.CurPTN = newVal[startIndex + 0];
                    break;
            }

            return true;
        }

        /// <summary>
        /// Emits a size byte then the value bytes, returning 3 for the 16-bit members and 2 for the
        /// byte members, or -1 for ids 6 and above. Example: with CurStep = 5, id 3 writes 2, 0x05,
        /// 0x00 on a little-endian machine.
        /// </summary>
        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            if (memId >= 6) return -1;
            switch (memId)
            {
                case 0:
                    valBuf[startIndex + 0] = 2;
                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(Member.TotalCnt), 0, valBuf, startIndex + 1, 2);
                    return 3;
                case 1:
                    valBuf[startIndex + 0] = 2;
                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(Member.EndStep), 0, valBuf, startIndex + 1, 2);
                    return 3;
                case 2:
                    valBuf[startIndex + 0] = 2;
                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(Member.PrevStep), 0, valBuf, startIndex + 1, 2);
                    return 3;
                case 3:
                    valBuf[startIndex + 0] = 2;
                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(Member.CurStep), 0, valBuf, startIndex + 1, 2);
                    return 3;
                case 4:
                    valBuf[startIndex + 0] = 1;
                    valBuf[startIndex + 1] = Member.Status;
                    return 2;
                case 5:
                    valBuf[startIndex + 0] = 1;
                    valBuf[startIndex + 1] = Member.CurPTN;
                    return 2;
            }

            return 0;
        }

        /// <summary>
        /// The casts unbox, so a UInt16 member needs a boxed UInt16 and a byte member needs a boxed
        /// byte; any other boxed type, or null, throws InvalidCastException.
        /// </summary>
        public override bool SetValue(byte memId, object newVal)
        {
            if (memId >= 7) return false;
            switch (memId)
            {
                case 0:
                    Member.TotalCnt = (UInt16)newVal;
                    break;
                case 1:
                    Member.EndStep = (UInt16)newVal;
                    break;
                case 2:
                    Member.PrevStep = (UInt16)newVal;
                    break;
                case 3:
                    Member.CurStep = (UInt16)newVal;
                    break;
                case 4:
                    Member.Status = (byte)newVal;
                    break;
                case 5:
                    Member.CurPTN = (byte)newVal;
                    break;
            }

            return true;
        }

        /// <summary>
        /// Stores the boxed member in valBuf and returns 1 for ids 0 to 5.
        /// </summary>
        public override int GetValue(byte memId, ref object valBuf)
        {
            if (memId >= 7) return -1;
            switch (memId)
            {
                case 0:
                    valBuf = Member.TotalCnt;
                    return 1;
                case 1:
                    valBuf = Member.EndStep;
                    return 1;
                case 2:
                    valBuf = Member.PrevStep;
                    return 1;
                case 3:
                    valBuf = Member.CurStep;
                    return 1;
                case 4:
                    valBuf = Member.Status;
                    return 1;
                case 5:
                    valBuf = Member.CurPTN;
                    return 1;
            }

            return 0;
        }

        /// <summary>
        /// Assigning the struct copies all six fields in one step, so the two objects do not share
        /// state afterwards.
        /// </summary>
        public override bool SetValue(UObjBase uobj)
        {
            UObjFlyAdmin tObj = uobj as UObjFlyAdmin;

            this.Member = tObj.Member;
            return true;
        }
    }
}
