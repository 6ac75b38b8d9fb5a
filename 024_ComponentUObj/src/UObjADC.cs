//========================================================
// UObjADC - User Obj ADC Calibration
//========================================================
using System;
using System.Runtime.InteropServices;

using Component.Shared;

namespace Component.UObj
{
    /// <summary>
    /// UObjADC holds eight signed 16-bit values, CH0 to CH7, each addressed by an INFO.AdcCalib
    /// member id. There are three ways in. The byte-buffer SetValue/GetValue pair moves raw bytes
    /// at an offset the caller gives. The object pair converts or boxes values. SetValue(UObjBase)
    /// copies a whole instance. Only that last path writes UObjData; the per-member setters change
    /// Member alone.
    /// </summary>
    public class UObjADC : UObjBase
    {
        //----------------------------------
        // MemberVar
        //----------------------------------
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            /// <summary>
            /// Sequential layout with Pack = 1 puts the eight Int16 fields back to back in declared
            /// order with no padding, 16 bytes in all. Reordering or retyping a field changes that
            /// layout.
            /// </summary>
            public Int16 CH0;
            public Int16 CH1;
            public Int16 CH2;
            public Int16 CH3;
            public Int16 CH4;
            public Int16 CH5;
            public Int16 CH6;
            public Int16 CH7;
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
            // ObjID, ObjSize and Revision are inherited fields. SetValue(UObjBase) accepts a
            // source only when its UObjID equals this instance's.
            ObjID = (ushort)INFO.ID.OBJID_ADC_CALIB;
            ObjSize = (ushort)INFO.Size.ADC_CALIB_OBJ;
            Revision = 1;
        }

        //--------------------
        // Default Constructor
        //--------------------
        public UObjADC()
        {
            // The buffer is sized by the same constant as ObjSize, so its length equals the
            // declared object size. SetValue(UObjBase) copies exactly this many bytes.
            UObjData = new byte[INFO.Size.ADC_CALIB_OBJ] ;

            InitMetaData();

            IsResetValExist = false;
        }

        //-----------------------------------------
        // SetValue - (3) Buffer pointer + 0 offset
        //-----------------------------------------
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            // An id that matches no channel falls to default and returns false with Member
            // unchanged. This lets the caller tell an unknown id from a stored value.
            switch(memId)
            {
                case (byte)INFO.AdcCalib.Ch0:
                    // sizeof(Int16) is 2, so a width of two bytes starting at startIndex is passed
                    // to BitConverter_To, and the result is narrowed to Int16.
                    Member.CH0 = (Int16)BitConverter_To(newVal, startIndex, sizeof(Int16));
                    break;

                case (byte)INFO.AdcCalib.Ch1:
                    Member.CH1 = (Int16)BitConverter_To(newVal, startIndex, sizeof(Int16));
                    break;

                case (byte)INFO.AdcCalib.Ch2:
                    Member.CH2 = (Int16)BitConverter_To(newVal, startIndex, sizeof(Int16));
                    break;

                case (byte)INFO.AdcCalib.Ch3:
                    Member.CH3 = (Int16)BitConverter_To(newVal, startIndex, sizeof(Int16));
                    break;

                case (byte)INFO.AdcCalib.Ch4:
                    Member.CH4 = (Int16)BitConverter_To(newVal, startIndex, sizeof(Int16));
                    break;

                case (byte)INFO.AdcCalib.Ch5:
                    Member.CH5 = (Int16)BitConverter_To(newVal, startIndex, sizeof(Int16));
                    break;

                case (byte)INFO.AdcCalib.Ch6:
                    Member.CH6 = (Int16)BitConverter_To(newVal, startIndex, sizeof(Int16));
                    break;

                case (byte)INFO.AdcCalib.Ch7:
                    Member.CH7 = (Int16)BitConverter_To(newVal, startIndex, sizeof(Int16));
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
            // Each known id writes exactly two bytes into valBuf at startIndex and leaves the rest
            // of the buffer alone. The type code returned reports that width, while an unknown id
            // writes nothing and returns INFO.NON_EXIST.
            switch(memId)
            {
                case (byte)INFO.AdcCalib.Ch0:
                    // BitConverter.GetBytes yields host byte order, so on a little-endian machine
                    // CH0 = 0x0102 puts 0x02 at startIndex and 0x01 at startIndex + 1.
                    // Buffer.BlockCopy throws, uncaught here, if valBuf is null or has fewer than
                    // two bytes from startIndex.
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.CH0), 0, valBuf, startIndex, sizeof(Int16));
                    break;

                case (byte)INFO.AdcCalib.Ch1:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.CH1), 0, valBuf, startIndex, sizeof(Int16));
                    break;

                case (byte)INFO.AdcCalib.Ch2:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.CH2), 0, valBuf, startIndex, sizeof(Int16));
                    break;

                case (byte)INFO.AdcCalib.Ch3:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.CH3), 0, valBuf, startIndex, sizeof(Int16));
                    break;

                case (byte)INFO.AdcCalib.Ch4:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.CH4), 0, valBuf, startIndex, sizeof(Int16));
                    break;

                case (byte)INFO.AdcCalib.Ch5:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.CH5), 0, valBuf, startIndex, sizeof(Int16));
                    break;

                case (byte)INFO.AdcCalib.Ch6:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.CH6), 0, valBuf, startIndex, sizeof(Int16));
                    break;

                case (byte)INFO.AdcCalib.Ch7:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.CH7), 0, valBuf, startIndex, sizeof(Int16));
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
            // Convert.ToInt16 turns a null object into 0 and rounds a double such as 2.5 to the
            // even 2. It parses a numeric string with the current culture. It throws
            // InvalidCastException for a non-convertible object and OverflowException for anything
            // outside -32768..32767, such as 40000. These exceptions leave the method; they do not
            // become false.
            switch(memId)
            {
                case (byte)INFO.AdcCalib.Ch0:
                    Member.CH0 = Convert.ToInt16(newVal);
                    break;

                case (byte)INFO.AdcCalib.Ch1:
                    Member.CH1 = Convert.ToInt16(newVal);
                    break;

                case (byte)INFO.AdcCalib.Ch2:
                    Member.CH2 = Convert.ToInt16(newVal);
                    break;

                case (byte)INFO.AdcCalib.Ch3:
                    Member.CH3 = Convert.ToInt16(newVal);
                    break;

                case (byte)INFO.AdcCalib.Ch4:
                    Member.CH4 = Convert.ToInt16(newVal);
                    break;

                case (byte)INFO.AdcCalib.Ch5:
                    Member.CH5 = Convert.ToInt16(newVal);
                    break;

                case (byte)INFO.AdcCalib.Ch6:
                    Member.CH6 = Convert.ToInt16(newVal);
                    break;

                case (byte)INFO.AdcCalib.Ch7:
                    Member.CH7 = Convert.ToInt16(newVal);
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
            // The channel is boxed into valBuf as an Int16. On an unknown id, valBuf keeps
            // whatever the caller passed in.
            switch(memId)
            {
                case (byte)INFO.AdcCalib.Ch0:
                    valBuf = Member.CH0;
                    break;

                case (byte)INFO.AdcCalib.Ch1:
                    valBuf = Member.CH1;
                    break;

                case (byte)INFO.AdcCalib.Ch2:
                    valBuf = Member.CH2;
                    break;

                case (byte)INFO.AdcCalib.Ch3:
                    valBuf = Member.CH3;
                    break;

                case (byte)INFO.AdcCalib.Ch4:
                    valBuf = Member.CH4;
                    break;

                case (byte)INFO.AdcCalib.Ch5:
                    valBuf = Member.CH5;
                    break;

                case (byte)INFO.AdcCalib.Ch6:
                    valBuf = Member.CH6;
                    break;

                case (byte)INFO.AdcCalib.Ch7:
                    valBuf = Member.CH7;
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
            // The try covers the casts. A null uobj, or one of another UObjBase subclass, throws
            // here and becomes a false return before any byte or field of this instance changes.
            try
            {
                //--------------------------------------
                // Check the Parsing from the Meta Data
                //--------------------------------------
                if (this.UObjID != ((UObjADC)(uobj)).UObjID)
                    return false;

                //----------------------------------------------------
                // COPY: Passed uObj data[] -> (Class Wrapper) UObjData[]
                //----------------------------------------------------
                Buffer.BlockCopy(((UObjADC)(uobj)).UObjData, 0, UObjData, 0, UObjData.Length);

                // Member is a struct, so this assignment copies the eight values, and later writes
                // to the source object do not reach this one. It runs only after BlockCopy
                // succeeds. A source whose buffer is shorter than this one's throws there and
                // leaves Member untouched.
                Member = ((UObjADC)(uobj)).Member; // Copy the struct
            }
            catch (Exception)
            {
                // Any exception, whether a bad cast, a null argument or a short source buffer, is
                // reported only as false, and the exception itself is discarded.
                return false;
            }

            return true;
        }
    }// END of Class UObjADC

}// namespace Component.UObj
