//========================================================
// UObjBoardSetup - User Obj Mount Direction
//========================================================
using System;
using System.Runtime.InteropServices;

using Component.Shared;

namespace Component.UObj
{
    /// <summary>
    /// UObjBoardSetup holds six signed 16-bit values: three under the INFO.IMU_BOARD rotate ids and
    /// three under the offset ids. The per-member setters change only Member. SetValue(UObjBase)
    /// copies both the raw data buffer and Member from another instance with the same UObjID.
    /// </summary>
    public class UObjBoardSetup : UObjBase
    {
        //----------------------------------
        // MemberVar
        //----------------------------------
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            /// <summary>
            /// Sequential layout with Pack = 1 places the six Int16 fields in declared order
            /// without padding, 12 bytes in total.
            /// </summary>
            public Int16 RotR;
            public Int16 RotP;
            public Int16 RotY;
            public Int16 OftX;
            public Int16 OftY;
            public Int16 OftZ;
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
            // ObjSize is given as the literal 12, which equals six 2-byte fields.
            ObjID = (ushort)INFO.ID.OBJID_IMU_BOARD;
            ObjSize = 12;
            Revision = 1;
        }

        //--------------------
        // Default Constructor
        //--------------------
        public UObjBoardSetup()
        {
            // SetValue(UObjBase) copies UObjData.Length bytes, which is 16 here. The source's
            // buffer must hold at least 16 bytes, or the copy throws and the method returns false.
            UObjData = new byte[16] ;

            InitMetaData();

            IsResetValExist = false;
        }

        //-----------------------------------------
        // SetValue - (3) Buffer pointer + 0 offset
        //-----------------------------------------
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            // Unknown member ids return false and leave all six fields as they were.
            switch(memId)
            {
                case (byte)INFO.IMU_BOARD.RotateRoll:
                    // Each case passes a width of sizeof(Int16), 2 bytes, from startIndex to
                    // BitConverter_To and narrows the result to Int16.
                    Member.RotR = (Int16)BitConverter_To(newVal, startIndex, sizeof(Int16));
                    break;

                case (byte)INFO.IMU_BOARD.RotatePitch:
                    Member.RotP = (Int16)BitConverter_To(newVal, startIndex, sizeof(Int16));
                    break;

                case (byte)INFO.IMU_BOARD.RotateYaw:
                    Member.RotY = (Int16)BitConverter_To(newVal, startIndex, sizeof(Int16));
                    break;

                case (byte)INFO.IMU_BOARD.OffsetX:
                    Member.OftX = (Int16)BitConverter_To(newVal, startIndex, sizeof(Int16));
                    break;

                case (byte)INFO.IMU_BOARD.OffsetY:
                    Member.OftY = (Int16)BitConverter_To(newVal, startIndex, sizeof(Int16));
                    break;

                case (byte)INFO.IMU_BOARD.OffsetZ:
                    Member.OftZ = (Int16)BitConverter_To(newVal, startIndex, sizeof(Int16));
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
            // A known id serializes one field to two bytes at startIndex and returns
            // INFO.TYPE_2BYTE. An unknown id writes nothing and returns INFO.NON_EXIST.
            switch(memId)
            {
                case (byte)INFO.IMU_BOARD.RotateRoll:
                    // GetBytes uses host byte order, so RotR = -2 (0xFFFE) on a little-endian host
                    // writes 0xFE, then 0xFF. A null valBuf, or fewer than two bytes left after
                    // startIndex, makes BlockCopy throw to the caller.
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.RotR), 0, valBuf, startIndex, sizeof(Int16));
                    break;

                case (byte)INFO.IMU_BOARD.RotatePitch:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.RotP), 0, valBuf, startIndex, sizeof(Int16));
                    break;

                case (byte)INFO.IMU_BOARD.RotateYaw:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.RotY), 0, valBuf, startIndex, sizeof(Int16));
                    break;

                case (byte)INFO.IMU_BOARD.OffsetX:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.OftX), 0, valBuf, startIndex, sizeof(Int16));
                    break;

                case (byte)INFO.IMU_BOARD.OffsetY :
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.OftY), 0, valBuf, startIndex, sizeof(Int16));
                    break;

                case (byte)INFO.IMU_BOARD.OffsetZ:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.OftZ), 0, valBuf, startIndex, sizeof(Int16));
                    break;

                default:
                    return INFO.NON_EXIST; // <-- Non-Exist Member!
            }

            return INFO.TYPE_2BYTE; // <-- Byte type
        }


        //-----------------------------------------
        // SetValue - (1) Single Object
        //-----------------------------------------
        public override bool SetValue(byte memId, object newVal)
        {
            // Convert.ToInt16 turns null into 0, rounds 3.5 to the even 4 and parses strings with
            // the current culture. It throws OverflowException for values beyond the Int16 range,
            // such as -40000. That exception leaves this method; only unknown ids return false.
            switch(memId)
            {
                case (byte)INFO.IMU_BOARD.RotateRoll:
                    Member.RotR = Convert.ToInt16(newVal);
                    break;

                case (byte)INFO.IMU_BOARD.RotatePitch:
                    Member.RotP = Convert.ToInt16(newVal);
                    break;

                case (byte)INFO.IMU_BOARD.RotateYaw:
                    Member.RotY = Convert.ToInt16(newVal);
                    break;

                case (byte)INFO.IMU_BOARD.OffsetX:
                    Member.OftX = Convert.ToInt16(newVal);
                    break;

                case (byte)INFO.IMU_BOARD.OffsetY:
                    Member.OftY = Convert.ToInt16(newVal);
                    break;

                case (byte)INFO.IMU_BOARD.OffsetZ:
                    Member.OftZ = Convert.ToInt16(newVal);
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
            // Boxes the chosen Int16 into valBuf. An unknown id returns INFO.NON_EXIST and leaves
            // valBuf as passed.
            switch(memId)
            {
                case (byte)INFO.IMU_BOARD.RotateRoll:
                    valBuf = Member.RotR;
                    break;

                case (byte)INFO.IMU_BOARD.RotatePitch:
                    valBuf = Member.RotP;
                    break;

                case (byte)INFO.IMU_BOARD.RotateYaw:
                    valBuf = Member.RotY;
                    break;

                case (byte)INFO.IMU_BOARD.OffsetX:
                    valBuf = Member.OftX;
                    break;

                case (byte)INFO.IMU_BOARD.OffsetY:
                    valBuf = Member.OftY;
                    break;

                case (byte)INFO.IMU_BOARD.OffsetZ:
                    valBuf = Member.OftZ;
                    break;

                default:
                    return INFO.NON_EXIST; // <-- Non-Exist Member!
            }

            return INFO.TYPE_2BYTE; // <-- Byte type
        }


        //-----------------------------------------
        // SetValue - (2) uObj with No offset
        //-----------------------------------------
        public override bool SetValue(UObjBase uobj)
        {
            // Casting uobj to UObjBoardSetup inside the try turns a null argument or another
            // subclass into a false return, with nothing in this instance changed.
            try
            {
                //--------------------------------------
                // Check the Parsing from the Meta Data
                //--------------------------------------
                if (this.UObjID != ((UObjBoardSetup)(uobj)).UObjID)
                    return false;

                //----------------------------------------------------
                // COPY: Passed uObj data[] -> (Class Wrapper) UObjData[]
                //----------------------------------------------------
                Buffer.BlockCopy(((UObjBoardSetup)(uobj)).UObjData, 0, UObjData, 0, UObjData.Length);

                // Struct assignment copies all six values by value. This step is reached only when
                // the byte copy above succeeded.
                Member = ((UObjBoardSetup)(uobj)).Member; // Copy the struct
            }
            catch (Exception)
            {
                // All failures collapse to false, and the caller gets no exception detail.
                return false;
            }

            return true;
        }
    }// END of Class UObjBoardSetup

}// namespace Component.UObj
