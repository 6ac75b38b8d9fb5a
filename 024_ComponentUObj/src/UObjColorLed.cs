//========================================================
// UObjColorLed - User Obj Color LED On/Off
//               - SpaceSight 마커의 LED 밝기 ON/OFF
//========================================================
using System;
using System.Runtime.InteropServices;

using Component.Shared;

namespace Component.UObj
{
    /// <summary>
    /// UObjColorLed keeps four bytes, Mode, Color1, Color2 and Brightness, reached through six
    /// INFO.ColorLed ids. R and G share Color1, and B and W share Color2, so a write under either
    /// id of a pair replaces the value read back under both. Setters by id change only Member.
    /// SetValue(UObjBase) copies the data buffer and Member together.
    /// </summary>
    public class UObjColorLed : UObjBase
    {
        //----------------------------------
        // MemberVar
        //----------------------------------
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            /// <summary>
            /// Pack = 1 with sequential layout gives a 4-byte struct with the fields in declared
            /// order.
            /// </summary>
            public Byte Mode;
            public Byte Color1;
            public Byte Color2;
            public Byte Brightness;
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
            // ObjID uses INFO.ID.OBJID_EMITTER. SetValue(UObjBase) accepts only sources whose
            // UObjID matches this instance's.
            ObjID   = (ushort)INFO.ID.OBJID_EMITTER;
            ObjSize = (ushort)INFO.Size.COLOR_LED_OBJ;
            Revision= 1;
        }

        //--------------------
        // Default Constructor
        //--------------------
        public UObjColorLed()
        {
            // The buffer length comes from the same constant as ObjSize, so the whole-object copy
            // moves exactly that many bytes.
            UObjData = new byte[INFO.Size.COLOR_LED_OBJ] ;

            InitMetaData();

            IsResetValExist = false;
        }

        //-----------------------------------------
        // SetValue - (3) Buffer pointer + 0 offset
        //-----------------------------------------
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            // Each value is the single byte at startIndex, so no conversion is needed. An index
            // past the end of newVal throws IndexOutOfRangeException to the caller.
            switch(memId)
            {
                case (byte)INFO.ColorLed.M:
                    Member.Mode = newVal[startIndex]; // <--- <byte> type
                    break;

                case (byte)INFO.ColorLed.R:
                    Member.Color1 = newVal[startIndex]; // <--- <byte> type
                    break;

                case (byte)INFO.ColorLed.G:
                    // This stores into Color1, the same field the R case uses. Writing R = 10 and
                    // then G = 20 leaves Color1 at 20 for both ids.
                    Member.Color1 = newVal[startIndex]; // <--- <byte> type
                    break;

                case (byte)INFO.ColorLed.B:
                    Member.Color2 = newVal[startIndex]; // <--- <byte> type
                    break;

                case (byte)INFO.ColorLed.W:
                    // W writes Color2, the field B also uses, so the later of the two writes is
                    // what both ids read.
                    Member.Color2 = newVal[startIndex]; // <--- <byte> type
                    break;

                case (byte)INFO.ColorLed.Bh:
                    Member.Brightness = newVal[startIndex]; // <--- <byte> type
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
            // A known id writes one byte at valBuf[startIndex] and returns INFO.TYPE_1BYTE. An
            // unknown id writes nothing and returns INFO.NON_EXIST.
            switch(memId)
            {
                case (byte)INFO.ColorLed.M:
                    valBuf[startIndex] = Member.Mode;
                    break;

                case (byte)INFO.ColorLed.R:
                    valBuf[startIndex] = Member.Color1;
                    break;

                case (byte)INFO.ColorLed.G:
                    valBuf[startIndex] = Member.Color1;
                    break;

                case (byte)INFO.ColorLed.B:
                    valBuf[startIndex] = Member.Color2;
                    break;

                case (byte)INFO.ColorLed.W:
                    valBuf[startIndex] = Member.Color2;
                    break;

                case (byte)INFO.ColorLed.Bh:
                    valBuf[startIndex] = Member.Brightness;
                    break;

                default:
                    return INFO.NON_EXIST; // <-- Non-Exist Member!
            }

            return INFO.TYPE_1BYTE; // <-- Byte type
        }

        //-----------------------------------------
        // SetValue - (1) Single Object
        //-----------------------------------------
        public override bool SetValue(byte memId, object newVal)
        {
            // Convert.ToByte maps null to 0. It throws OverflowException for values outside
            // 0..255, such as 256 or -1, and that exception propagates instead of becoming false.
            switch(memId)
            {
                case (byte)INFO.ColorLed.M:
                    Member.Mode = Convert.ToByte(newVal);
                    break;

                case (byte)INFO.ColorLed.R:
                    Member.Color1= Convert.ToByte(newVal);
                    break;

                case (byte)INFO.ColorLed.G:
                    Member.Color1 = Convert.ToByte(newVal);
                    break;

                case (byte)INFO.ColorLed.B:
                    Member.Color2 = Convert.ToByte(newVal);
                    break;

                case (byte)INFO.ColorLed.W:
                    Member.Color2 = Convert.ToByte(newVal);
                    break;

                case (byte)INFO.ColorLed.Bh:
                    Member.Brightness = Convert.ToByte(newVal);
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
            // The byte is boxed into valBuf. Unknown ids leave valBuf unchanged.
            switch(memId)
            {
                case (byte)INFO.ColorLed.M:
                    valBuf = Member.Mode;
                    break;

                case (byte)INFO.ColorLed.R:
                    valBuf = Member.Color1;
                    break;

                case (byte)INFO.ColorLed.G:
                    valBuf = Member.Color1;
                    break;

                case (byte)INFO.ColorLed.B:
                    valBuf = Member.Color2;
                    break;

                case (byte)INFO.ColorLed.W:
                    valBuf = Member.Color2;
                    break;

                case (byte)INFO.ColorLed.Bh:
                    valBuf = Member.Brightness;
                    break;

                default:
                    return INFO.NON_EXIST; // <-- Non-Exist Member!
            }

            return INFO.TYPE_1BYTE; // <-- Byte type
        }


        //-----------------------------------------
        // SetValue - (2) uObj with No offset
        //-----------------------------------------
        public override bool SetValue(UObjBase uobj)
        {
            // A null or wrongly typed uobj throws on the cast inside the try and comes back as
            // false before any state here changes.
            try
            {
                //--------------------------------------
                // Check the Parsing from the Meta Data
                //--------------------------------------
                if (this.UObjID != ((UObjColorLed)(uobj)).UObjID)
                    return false;

                //----------------------------------------------------
                // COPY: Passed uObj data[] -> (Class Wrapper) UObjData[]
                //----------------------------------------------------
                Buffer.BlockCopy(((UObjColorLed)(uobj)).UObjData, 0, UObjData, 0, UObjData.Length);

                // Copies the four bytes of Member by value, and only after the buffer copy has
                // succeeded.
                Member = ((UObjColorLed)(uobj)).Member; // Copy the struct
            }
            catch (Exception)
            {
                // Every exception is swallowed into false.
                return false;
            }

            return true;
        }
    }// END of Class UObjColorLed
}// namespace Component.UObj
