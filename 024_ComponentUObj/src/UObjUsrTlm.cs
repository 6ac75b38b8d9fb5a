//========================================================
// UObjUsrTlm - User Obj Telemetry Identifications
//- SpaceSight 3.0에서 다수의 Sensor/Emitter에 대한 ID 관리를 위해 UsrTlm Obj 추가
//- Custom Code 버젼(RevNo.) 별로 서로 다른 ID가 부여
//========================================================
using System;
using System.Runtime.InteropServices;

using Component.Shared;

namespace Component.UObj
{
    /// <summary>
    /// Eight unsigned 32-bit telemetry ids, each addressed by an INFO.UsrTlm member id. It is the
    /// only object in this set whose constructor takes an instance id, so instances can carry
    /// different InstId values under the same ObjID. The per-member setters change only Member.
    /// </summary>
    public class UObjUsrTlm : UObjBase
    {
        //----------------------------------
        // MemberVar
        //----------------------------------
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            /// <summary>
            /// Sequential layout with Pack = 1 lays the eight UInt32 fields end to end in declared
            /// order, 32 bytes, with no padding between them.
            /// </summary>
            public UInt32 ID1; // <-- 0x03010001: Sensor 0
            public UInt32 ID2; // <-- 0x03010002: Sensor 1
            public UInt32 ID3; // <-- 0x03010003: Sensor 2
            public UInt32 ID4; // <-- 0x03010004: Sensor 3
            public UInt32 ID5; // <-- 0x03010005: Sensor 4
            public UInt32 ID6; // <-- 0x03010006: Sensor 5
            public UInt32 ID7; // <-- 0x03010007: Sensor 6, Emitter 0
            public UInt32 ID8; // <-- 0x03010008: Sensor 7, Emitter 1
        };

        //---------------------------------
        // public Member
        //---------------------------------
        public MemberVar Member;

        //----------------------------------
        // Meta Data
        //----------------------------------
        private void InitMetaData()
        {
            // ObjID comes from INFO.ID.OBJID_USR_TLM and is the same for every instance of this
            // class.
            ObjID   = (ushort)INFO.ID.OBJID_USR_TLM;
            ObjSize = (ushort)INFO.Size.USR_TLM_OBJ;
            Revision= 1;
        }

        //--------------------
        // Default Constructor
        //--------------------
        public UObjUsrTlm(UInt16 instId)
        {
            // The buffer takes its length from the same constant as ObjSize, so the whole-object
            // copy moves exactly the declared size.
            UObjData = new byte[INFO.Size.USR_TLM_OBJ] ;

            InitMetaData();

            // InstId is set only here. SetValue(UObjBase) copies the data and Member but not
            // InstId, so an instance keeps its own id after a whole-object copy.
            InstId = instId;

            IsResetValExist = false;
        }

        //-----------------------------------------
        // SetValue - (3) Buffer pointer + 0 offset
        //-----------------------------------------
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            // Unknown member ids return false and change nothing.
            switch(memId)
            {
                case (byte)INFO.UsrTlm.Id1:
                    // Each case hands a width of 4 bytes, sizeof(UInt32), from startIndex to
                    // BitConverter_To and narrows the result to UInt32. UObjData keeps its old
                    // bytes.
                    Member.ID1 = (UInt32)BitConverter_To(newVal, startIndex, sizeof(UInt32));
                    break;

                case (byte)INFO.UsrTlm.Id2:
                    Member.ID2 = (UInt32)BitConverter_To(newVal, startIndex, sizeof(UInt32));
                    break;

                case (byte)INFO.UsrTlm.Id3:
                    Member.ID3 = (UInt32)BitConverter_To(newVal, startIndex, sizeof(UInt32));
                    break;

                case (byte)INFO.UsrTlm.Id4:
                    Member.ID4 = (UInt32)BitConverter_To(newVal, startIndex, sizeof(UInt32));
                    break;

                case (byte)INFO.UsrTlm.Id5:
                    Member.ID5 = (UInt32)BitConverter_To(newVal, startIndex, sizeof(UInt32));
                    break;

                case (byte)INFO.UsrTlm.Id6:
                    Member.ID6 = (UInt32)BitConverter_To(newVal, startIndex, sizeof(UInt32));
                    break;

                case (byte)INFO.UsrTlm.Id7:
                    Member.ID7 = (UInt32)BitConverter_To(newVal, startIndex, sizeof(UInt32));
                    break;

                case (byte)INFO.UsrTlm.Id8:
                    Member.ID8 = (UInt32)BitConverter_To(newVal, startIndex, sizeof(UInt32));
                    break;

                default:
                    return false; // <-- Non-Exist Member!
            }

            return true;
        }


        //-----------------------------------------
        // GetValue - (3) Buffer pointer + 0 offset
        //-----------------------------------------
        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            // A known id writes four bytes at startIndex and returns INFO.TYPE_4BYTE. An unknown
            // id writes nothing and returns INFO.NON_EXIST.
            switch(memId)
            {
                case (byte)INFO.UsrTlm.Id1:
                    // GetBytes gives host byte order, so on a little-endian host ID1 = 0x0A0B0C0D
                    // is written as 0x0D, 0x0C, 0x0B, 0x0A. BlockCopy throws to the caller when
                    // valBuf is null or shorter than startIndex + 4.
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.ID1), 0, valBuf, startIndex,sizeof(UInt32));
                    break;

                case (byte)INFO.UsrTlm.Id2:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.ID2), 0, valBuf, startIndex,sizeof(UInt32));
                    break;

                case (byte)INFO.UsrTlm.Id3:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.ID3), 0, valBuf, startIndex,sizeof(UInt32));
                    break;

                case (byte)INFO.UsrTlm.Id4:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.ID4), 0, valBuf, startIndex,sizeof(UInt32));
                    break;

                case (byte)INFO.UsrTlm.Id5:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.ID5), 0, valBuf, startIndex,sizeof(UInt32));
                    break;

                case (byte)INFO.UsrTlm.Id6:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.ID6), 0, valBuf, startIndex,sizeof(UInt32));
                    break;

                case (byte)INFO.UsrTlm.Id7:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.ID7), 0, valBuf, startIndex,sizeof(UInt32));
                    break;

                case (byte)INFO.UsrTlm.Id8:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.ID8), 0, valBuf, startIndex,sizeof(UInt32));
                    break;


                default:
                    return INFO.NON_EXIST; // <-- Non-Exist Member!
            }

            return INFO.TYPE_4BYTE; // <-- Byte type
        }

        //-----------------------------------------
        // SetValue - (1) Single Object
        //-----------------------------------------
        public override bool SetValue(byte memId, object newVal)
        {
            // Convert.ToUInt32 maps null to 0, parses numeric strings with the current culture and
            // rounds 2.5 to 2. It throws OverflowException for negatives or values over
            // UInt32.MaxValue, and InvalidCastException for non-convertible objects. Only an
            // unknown id returns false.
            switch(memId)
            {
                case (byte)INFO.UsrTlm.Id1:
                    Member.ID1 = Convert.ToUInt32(newVal);
                    break;

                case (byte)INFO.UsrTlm.Id2:
                    Member.ID2 = Convert.ToUInt32(newVal);
                    break;

                case (byte)INFO.UsrTlm.Id3:
                    Member.ID3 = Convert.ToUInt32(newVal);
                    break;

                case (byte)INFO.UsrTlm.Id4:
                    Member.ID4 = Convert.ToUInt32(newVal);
                    break;

                case (byte)INFO.UsrTlm.Id5:
                    Member.ID5 = Convert.ToUInt32(newVal);
                    break;

                case (byte)INFO.UsrTlm.Id6:
                    Member.ID6 = Convert.ToUInt32(newVal);
                    break;

                case (byte)INFO.UsrTlm.Id7:
                    Member.ID7 = Convert.ToUInt32(newVal);
                    break;

                case (byte)INFO.UsrTlm.Id8:
                    Member.ID8 = Convert.ToUInt32(newVal);
                    break;

                default:
                    return false; // <-- Non-Exist Member!
            }

            return true;
        }


        //-----------------------------------------
        // GetValue - (1) Single Object
        //-----------------------------------------
        public override int GetValue(byte memId, ref object valBuf)
        {
            // Boxes the selected UInt32 into valBuf. With an unknown id, valBuf keeps its incoming
            // value.
            switch(memId)
            {
                case (byte)INFO.UsrTlm.Id1:
                    valBuf = Member.ID1;
                    break;

                case (byte)INFO.UsrTlm.Id2:
                    valBuf = Member.ID2;
                    break;

                case (byte)INFO.UsrTlm.Id3:
                    valBuf = Member.ID3;
                    break;

                case (byte)INFO.UsrTlm.Id4:
                    valBuf = Member.ID4;
                    break;

                case (byte)INFO.UsrTlm.Id5:
                    valBuf = Member.ID5;
                    break;

                case (byte)INFO.UsrTlm.Id6:
                    valBuf = Member.ID6;
                    break;

                case (byte)INFO.UsrTlm.Id7:
                    valBuf = Member.ID7;
                    break;

                case (byte)INFO.UsrTlm.Id8:
                    valBuf = Member.ID8;
                    break;

                default:
                    return INFO.NON_EXIST; // <-- Non-Exist Member!
            }

            return INFO.TYPE_4BYTE; // <-- Byte type
        }


        //-----------------------------------------
        // SetValue - (2) uObj with No offset
        //-----------------------------------------
        public override bool SetValue(UObjBase uobj)
        {
            // Because the cast is inside the try, a null uobj or an instance of another subclass
            // ends as false with nothing here changed.
            try
            {
                //--------------------------------------
                // Check the Parsing from the Meta Data
                //--------------------------------------
                if (this.UObjID != ((UObjUsrTlm)(uobj)).UObjID)
                    return false;

                //----------------------------------------------------
                // COPY: Passed uObj data[] -> (Class Wrapper) UObjData[]
                //----------------------------------------------------
                Buffer.BlockCopy(((UObjUsrTlm)(uobj)).UObjData, 0, UObjData, 0, UObjData.Length);

                // Struct assignment copies all eight ids by value, so later edits on the source do
                // not show here. It runs only after BlockCopy succeeded, so a failing byte copy
                // leaves Member as it was.
                Member = ((UObjUsrTlm)(uobj)).Member; // Copy the struct
            }
            catch (Exception)
            {
                // Any exception from the cast, the id check or the copy is reported only as false.
                return false;
            }

            return true;
        }
    }// END of Class UObjUsrTlm
}// namespace Component.UObj
