//========================================================
// UObjUniqueID - 센서보드/휴대폰(미사용) 고유 식별자
//========================================================
using System;
using System.Runtime.InteropServices;

using Component.Shared;

namespace Component.UObj
{
    /// <summary>
    /// UObjUniqueID holds four UInt32 words under the INFO.UniqueID ids D1 to D4. It offers the
    /// same three access paths as the other objects here: raw bytes at an offset, boxed objects,
    /// and a whole-object copy from another instance with a matching UObjID. Only the whole-object
    /// copy writes UObjData.
    /// </summary>
    public class UObjUniqueID : UObjBase
    {
        //----------------------------------
        // MemberVar
        //----------------------------------
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public UInt32 D1;  // <--- DSP [31:24][23:16][15:8][7:0]MSB
            public UInt32 D2;  // <--- 0 (checksum)
            public UInt32 D3;  // <--- 0 (checksum)
            public UInt32 D4;  // <--- 전원버튼스틱(Configurator)인 경우 0xFFFFFFFF, 나머지는 checksum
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
            ObjID = (ushort)INFO.ID.OBJID_UNIQUE_ID;
            ObjSize = (ushort)INFO.Size.UNIQUE_ID_OBJ;
            Revision = 1;
        }

        //--------------------
        // Default Constructor
        //--------------------
        public UObjUniqueID()
        {
            // Uses the same size constant as ObjSize, so the buffer holds exactly the declared
            // object size.
            UObjData = new byte[INFO.Size.UNIQUE_ID_OBJ] ;

            InitMetaData();

            IsResetValExist = false;
        }

        //-----------------------------------------
        // SetValue - (3) Buffer pointer + 0 offset
        //-----------------------------------------
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            // Unknown ids fall to default and return false, leaving Member as it was.
            switch(memId)
            {
                case (byte)INFO.UniqueID.D1:
                    // A width of sizeof(UInt32), 4 bytes, from startIndex goes to BitConverter_To,
                    // and the result is narrowed to UInt32.
                    Member.D1 = (UInt32)BitConverter_To(newVal, startIndex, sizeof(UInt32));
                    break;

                case (byte)INFO.UniqueID.D2:
                    Member.D2 = (UInt32)BitConverter_To(newVal, startIndex, sizeof(UInt32));
                    break;

                case (byte)INFO.UniqueID.D3:
                    Member.D3 = (UInt32)BitConverter_To(newVal, startIndex, sizeof(UInt32));
                    break;

                case (byte)INFO.UniqueID.D4:
                    Member.D4 = (UInt32)BitConverter_To(newVal, startIndex, sizeof(UInt32));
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
            // Each known id writes four bytes at startIndex and reports that width as
            // INFO.TYPE_4BYTE. An unknown id writes nothing and returns INFO.NON_EXIST.
            switch(memId)
            {
                case (byte)INFO.UniqueID.D1:
                    // GetBytes returns host byte order, so on a little-endian host D1 = 0x000000FF
                    // writes 0xFF followed by three zero bytes. A null valBuf, or too few bytes
                    // after startIndex, makes BlockCopy throw to the caller.
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.D1), 0, valBuf, startIndex,sizeof(UInt32));
                    break;

                case (byte)INFO.UniqueID.D2:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.D2), 0, valBuf, startIndex,sizeof(UInt32));
                    break;

                case (byte)INFO.UniqueID.D3:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.D3), 0, valBuf, startIndex,sizeof(UInt32));
                    break;

                case (byte)INFO.UniqueID.D4:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.D4), 0, valBuf, startIndex,sizeof(UInt32));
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
            switch(memId)
            {
                case (byte)INFO.UniqueID.D1:
                    // Convert.ToUInt32 returns 0 for null and rounds fractional values to even, so
                    // 0.5 becomes 0 and 1.5 becomes 2. It throws OverflowException for negative
                    // input, and that throw is not turned into false.
                    Member.D1 = Convert.ToUInt32(newVal);
                    break;

                case (byte)INFO.UniqueID.D2:
                    Member.D2 = Convert.ToUInt32(newVal);
                    break;

                case (byte)INFO.UniqueID.D3:
                    Member.D3 = Convert.ToUInt32(newVal);
                    break;

                case (byte)INFO.UniqueID.D4:
                    Member.D4 = Convert.ToUInt32(newVal);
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
            switch(memId)
            {
                case (byte)INFO.UniqueID.D1:
                    // Boxes the UInt32 into valBuf. Unknown ids leave valBuf untouched.
                    valBuf = Member.D1;
                    break;

                case (byte)INFO.UniqueID.D2:
                    valBuf = Member.D2;
                    break;

                case (byte)INFO.UniqueID.D3:
                    valBuf = Member.D3;
                    break;

                case (byte)INFO.UniqueID.D4:
                    valBuf = Member.D4;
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
            // The try covers the cast, so a null or differently typed argument returns false
            // without changing this instance.
            try
            {
                //--------------------------------------
                // Check the Parsing from the Meta Data
                //--------------------------------------
                if (this.UObjID != ((UObjUniqueID)(uobj)).UObjID)
                    return false;

                //----------------------------------------------------
                // COPY: Passed uObj data[] -> (Class Wrapper) UObjData[]
                //----------------------------------------------------
                Buffer.BlockCopy(((UObjUniqueID)(uobj)).UObjData, 0, UObjData, 0, UObjData.Length);

                // Copies D1 to D4 by value, reached only after the byte copy succeeds.
                Member = ((UObjUniqueID)(uobj)).Member; // Copy the struct
            }
            catch (Exception)
            {
                // Exceptions become false with no detail kept.
                return false;
            }

            return true;
        }
    }// END of Class UObjUniqueID

}// namespace Component.UObj
