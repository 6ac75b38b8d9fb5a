//========================================================
// UObjLicense - User Obj DongleSticker License ID
//========================================================
using System;
using System.Runtime.InteropServices;

using Component.Shared;

namespace Component.UObj
{
    /// <summary>
    /// UObjLicense stores four unsigned 32-bit words, D1 to D4, under the INFO.LICENSE_ID ids d1 to
    /// d4. Byte-buffer access moves four bytes per word at an offset the caller gives, and object
    /// access boxes or converts. SetValue(UObjBase) copies a whole matching instance, and only that
    /// path touches UObjData.
    /// </summary>
    public class UObjLicense : UObjBase
    {
        //----------------------------------
        // MemberVar
        //----------------------------------
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            /// <summary>
            /// Sequential layout with Pack = 1 puts the four UInt32 fields back to back, 16 bytes.
            /// </summary>
            public UInt32 D1;
            public UInt32 D2;
            public UInt32 D3;
            public UInt32 D4;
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
            // Revision is 2 here, while the other objects in this set use 1. It is only stored;
            // nothing in this class reads it.
            ObjID = (ushort)INFO.ID.OBJID_LICENSE;
            ObjSize = (ushort)INFO.Size.LICENSE_OBJ;
            Revision = 2;
        }

        //--------------------
        // Default Constructor
        //--------------------
        public UObjLicense()
        {
            // The buffer is sized by the same constant as ObjSize, so its length and the declared
            // size agree.
            UObjData = new byte[INFO.Size.LICENSE_OBJ] ;

            InitMetaData();

            IsResetValExist = false;
        }

        //-----------------------------------------
        // SetValue - (3) Buffer pointer + 0 offset
        //-----------------------------------------
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            // Unknown ids return false, and no field changes.
            switch(memId)
            {
                case (byte)INFO.LICENSE_ID.d1:
                    // Passes a width of sizeof(UInt32), 4 bytes, starting at startIndex to
                    // BitConverter_To, and narrows the result to UInt32.
                    Member.D1 = (UInt32)BitConverter_To(newVal, startIndex, sizeof(UInt32));
                    break;

                case (byte)INFO.LICENSE_ID.d2:
                    Member.D2 = (UInt32)BitConverter_To(newVal, startIndex, sizeof(UInt32));
                    break;

                case (byte)INFO.LICENSE_ID.d3:
                    Member.D3 = (UInt32)BitConverter_To(newVal, startIndex, sizeof(UInt32));
                    break;

                case (byte)INFO.LICENSE_ID.d4:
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
            // A known id writes four bytes at startIndex and returns INFO.TYPE_4BYTE. An unknown
            // id writes nothing and returns INFO.NON_EXIST.
            switch(memId)
            {
                case (byte)INFO.LICENSE_ID.d1:
                    // GetBytes gives host byte order: D1 = 0x11223344 on a little-endian host
                    // lands as 0x44, 0x33, 0x22, 0x11. BlockCopy throws to the caller if fewer
                    // than four bytes remain after startIndex.
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.D1), 0, valBuf, startIndex,sizeof(UInt32));
                    break;

                case (byte)INFO.LICENSE_ID.d2:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.D2), 0, valBuf, startIndex,sizeof(UInt32));
                    break;

                case (byte)INFO.LICENSE_ID.d3:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.D3), 0, valBuf, startIndex,sizeof(UInt32));
                    break;

                case (byte)INFO.LICENSE_ID.d4:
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
                case (byte)INFO.LICENSE_ID.d1:
                    // Convert.ToUInt32 gives 0 for null. It throws OverflowException for negatives
                    // such as -1 and for values above 4294967295, and the exception is not caught
                    // here.
                    Member.D1 = Convert.ToUInt32(newVal);
                    break;

                case (byte)INFO.LICENSE_ID.d2:
                    Member.D2 = Convert.ToUInt32(newVal);
                    break;

                case (byte)INFO.LICENSE_ID.d3:
                    Member.D3 = Convert.ToUInt32(newVal);
                    break;

                case (byte)INFO.LICENSE_ID.d4:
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
                case (byte)INFO.LICENSE_ID.d1:
                    // Boxes the UInt32 into valBuf. On an unknown id, valBuf keeps its incoming
                    // value.
                    valBuf = Member.D1;
                    break;

                case (byte)INFO.LICENSE_ID.d2:
                    valBuf = Member.D2;
                    break;

                case (byte)INFO.LICENSE_ID.d3:
                    valBuf = Member.D3;
                    break;

                case (byte)INFO.LICENSE_ID.d4:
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
            // A null or wrongly typed argument fails the cast inside the try and returns false.
            try
            {
                //--------------------------------------
                // Check the Parsing from the Meta Data
                //--------------------------------------
                if (this.UObjID != ((UObjLicense)(uobj)).UObjID)
                    return false;

                //----------------------------------------------------
                // COPY: Passed uObj data[] -> (Class Wrapper) UObjData[]
                //----------------------------------------------------
                Buffer.BlockCopy(((UObjLicense)(uobj)).UObjData, 0, UObjData, 0, UObjData.Length);

                // A value copy of all four words, done only after the byte copy succeeds.
                Member = ((UObjLicense)(uobj)).Member; // Copy the struct
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }// END of Class UObjLicense

}// namespace Component.UObj
