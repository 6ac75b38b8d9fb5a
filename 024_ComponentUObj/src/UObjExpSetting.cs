/*
 * Holds sixteen parameters in a packed 32-byte struct: eight bytes, four 16-bit and four 32-bit
 * signed integers, with fixed metadata under type id 19. Ids 0 to 15 follow field order. Each of
 * the four accessor overloads is a switch over those ids that replaces UObjBase's reflection path.
 * Byte-buffer access reads and writes multi-byte values little-endian, and the object overloads
 * convert with Convert.
 */
using System;
using System.Runtime.InteropServices;

namespace Component.UObj
{
    public class UObjExpSetting : UObjBase
    {
        /////////////////////////////////////////////////////////////////////
        // Meta data definition
        /////////////////////////////////////////////////////////////////////
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public byte  P1;
            public byte  P2;
            public byte  P3;
            public byte  P4;
            public byte  P5;
            public byte  P6;
            public byte  P7;
            public byte  P8;
            public short P9;
            public short P10;
            public short P11;
            public short P12;
            public int   P13;
            public int   P14;
            public int   P15;
            public int   P16;
        }

        /// <summary>
        /// Offsets follow the packed layout: P1 to P8 at 0 to 7, P9 to P12 at 8, 10, 12 and 14, and
        /// P13 to P16 at 16, 20, 24 and 28.
        /// </summary>
        public MemberVar Member = new MemberVar();
        private void InitMetaData()
        {
            Meta = new MetaData();
            Meta.TypeName = "ExpSetting";
            Meta.TypeId = 19;
            Meta.InstCnt = 1;
            // IsSetting is false despite the class name, so Attri reports READ_ONLY; BuildMeta's
            // name test does not apply because Meta is assigned here.
            Meta.IsSetting = false;
            Meta.MemCnt = 16  ;
            // Widths match the struct: 1 for ids 0 to 7, 2 for 8 to 11 and 4 for 12 to 15, which
            // sum to 32.
            Meta.MemSize = new byte[] {1,1,1,1,1,1,1,1,2,2,2,2,4,4,4,4};
            Meta.MemName = new string[] {"P1","P2","P3","P4","P5","P6","P7","P8","P9","P10","P11","P12","P13","P14","P15","P16"};
            Meta.MemType = new string[] {"UINT8","UINT8","UINT8","UINT8","UINT8","UINT8","UINT8","UINT8","INT16","INT16","INT16","INT16","INT32","INT32","INT32","INT32"};
            Meta.MemUnit = new string[] {"-"    ,"-"    ,"-"    ,"-"    ,"-"    ,"-"    ,"-"    ,"-"    ,"-"    ,"-"    ,"-"    ,"-"    ,"-"    ,"-"    ,"-"    ,"-"};
            Meta.MemNote = new string[] {"6DOF" ,"6DOF" ,"6DOF" ,"6DOF" ,"6DOF" ,"6DOF" ,"6DOF" ,"6DOF" ,"6DOF" ,"6DOF" ,"6DOF" ,"6DOF" ,"6DOF" ,"6DOF" ,"6DOF" ,"6DOF"};
        }

        /////////////////////////////////////////////////////////////////////
        //  constructor
        /////////////////////////////////////////////////////////////////////
        public UObjExpSetting() : base()
        {
            InitMetaData();
        }

        /////////////////////////////////////////////////////////////////////
        //  Operation Function List
        /////////////////////////////////////////////////////////////////////
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            switch (memId)
            {
                // Byte members copy newVal[startIndex] as is. No bounds check is made, so an index
                // past the end of the buffer throws.
                case 0: // P1
                    Member.P1 = (byte)newVal[startIndex];
                    break;
                case 1: // P2
                    Member.P2 = (byte)newVal[startIndex];
                    break;
                case 2: // P3
                    Member.P3 = (byte)newVal[startIndex];
                    break;
                case 3: // P4
                    Member.P4 = (byte)newVal[startIndex];
                    break;
                case 4: // P5
                    Member.P5 = (byte)newVal[startIndex];
                    break;
                case 5: // P6
                    Member.P6 = (byte)newVal[startIndex];
                    break;
                case 6: // P7
                    Member.P7 = (byte)newVal[startIndex];
                    break;
                case 7: // P8
                    Member.P8 = (byte)newVal[startIndex];
                    break;
                // Low byte first: bytes 18 FC give 0xFC18, stored as -1000.
                case 8: // P9
                    Member.P9 = (short)valueTypeConvert.ToInt16(newVal, startIndex);
                    break;
                case 9: // P10
                    Member.P10 = (short)valueTypeConvert.ToInt16(newVal, startIndex);
                    break;
                case 10: // P11
                    Member.P11 = (short)valueTypeConvert.ToInt16(newVal, startIndex);
                    break;
                case 11: // P12
                    Member.P12 = (short)valueTypeConvert.ToInt16(newVal, startIndex);
                    break;
                // Four bytes little-endian: 40 42 0F 00 give 1000000.
                case 12: // P13
                    Member.P13 = (int)valueTypeConvert.ToInt32(newVal, startIndex);
                    break;
                case 13: // P14
                    Member.P14 = (int)valueTypeConvert.ToInt32(newVal, startIndex);
                    break;
                case 14: // P15
                    Member.P15 = (int)valueTypeConvert.ToInt32(newVal, startIndex);
                    break;
                case 15: // P16
                    Member.P16 = (int)valueTypeConvert.ToInt32(newVal, startIndex);
                    break;
                // An id of 16 or more returns false and leaves Member unchanged.
                default:
                    return false;
            }
            return true;
        }
        public override int  GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            switch (memId)
            {
                // Single bytes go straight into valBuf, while the multi-byte members from id 8 on
                // are written through Utility.Endian.WriteLittleEndian.
                case 0: // P1
                    valBuf[startIndex] = Member.P1;
                    break;
                case 1: // P2
                    valBuf[startIndex] = Member.P2;
                    break;
                case 2: // P3
                    valBuf[startIndex] = Member.P3;
                    break;
                case 3: // P4
                    valBuf[startIndex] = Member.P4;
                    break;
                case 4: // P5
                    valBuf[startIndex] = Member.P5;
                    break;
                case 5: // P6
                    valBuf[startIndex] = Member.P6;
                    break;
                case 6: // P7
                    valBuf[startIndex] = Member.P7;
                    break;
                case 7: // P8
                    valBuf[startIndex] = Member.P8;
                    break;
                case 8: // P9
                    Utility.Endian.WriteLittleEndian(valBuf, startIndex, Member.P9);
                    break;
                case 9: // P10
                    Utility.Endian.WriteLittleEndian(valBuf, startIndex, Member.P10);
                    break;
                case 10: // P11
                    Utility.Endian.WriteLittleEndian(valBuf, startIndex, Member.P11);
                    break;
                case 11: // P12
                    Utility.Endian.WriteLittleEndian(valBuf, startIndex, Member.P12);
                    break;
                case 12: // P13
                    Utility.Endian.WriteLittleEndian(valBuf, startIndex, Member.P13);
                    break;
                case 13: // P14
                    Utility.Endian.WriteLittleEndian(valBuf, startIndex, Member.P14);
                    break;
                case 14: // P15
                    Utility.Endian.WriteLittleEndian(valBuf, startIndex, Member.P15);
                    break;
                case 15: // P16
                    Utility.Endian.WriteLittleEndian(valBuf, startIndex, Member.P16);
                    break;
                default:
                    return 0;
            }
            // Returns 1, 2 or 4 from Meta.MemSize, depending on the id's group.
            return Meta.MemSize[memId];
        }
        public override bool   SetValue(byte memId, object newVal)
        {
            switch (memId)
            {
                // Convert.ToByte checks the range: 300 throws OverflowException and "7" gives 7.
                // Exceptions are not caught here, whereas the base overload returns false.
                case 0: // P1
                    Member.P1 = (byte)Convert.ToByte(newVal);
                    break;
                case 1: // P2
                    Member.P2 = (byte)Convert.ToByte(newVal);
                    break;
                case 2: // P3
                    Member.P3 = (byte)Convert.ToByte(newVal);
                    break;
                case 3: // P4
                    Member.P4 = (byte)Convert.ToByte(newVal);
                    break;
                case 4: // P5
                    Member.P5 = (byte)Convert.ToByte(newVal);
                    break;
                case 5: // P6
                    Member.P6 = (byte)Convert.ToByte(newVal);
                    break;
                case 6: // P7
                    Member.P7 = (byte)Convert.ToByte(newVal);
                    break;
                case 7: // P8
                    Member.P8 = (byte)Convert.ToByte(newVal);
                    break;
                // P9 to P12 pass through Convert.ToInt32 and then a cast to short; Convert.ToInt32
                // rounds a double half to even, so 2.5 gives 2.
                case 8: // P9
                    Member.P9 = (short)Convert.ToInt32(newVal);
                    break;
                case 9: // P10
                    Member.P10 = (short)Convert.ToInt32(newVal);
                    break;
                case 10: // P11
                    Member.P11 = (short)Convert.ToInt32(newVal);
                    break;
                case 11: // P12
                    Member.P12 = (short)Convert.ToInt32(newVal);
                    break;
                case 12: // P13
                    Member.P13 = (int)Convert.ToInt32(newVal);
                    break;
                case 13: // P14
                    Member.P14 = (int)Convert.ToInt32(newVal);
                    break;
                case 14: // P15
                    Member.P15 = (int)Convert.ToInt32(newVal);
                    break;
                case 15: // P16
                    Member.P16 = (int)Convert.ToInt32(newVal);
                    break;
                default:
                    return false;
            }
            return true;
        }
        public override int    GetValue(byte memId, ref object valBuf)
        {
            switch (memId)
            {
                // Each value is boxed in its field type (byte, short or int), so a caller
                // comparing boxed values must use that type.
                case 0: // P1
                    valBuf = Member.P1;
                    break;
                case 1: // P2
                    valBuf = Member.P2;
                    break;
                case 2: // P3
                    valBuf = Member.P3;
                    break;
                case 3: // P4
                    valBuf = Member.P4;
                    break;
                case 4: // P5
                    valBuf = Member.P5;
                    break;
                case 5: // P6
                    valBuf = Member.P6;
                    break;
                case 6: // P7
                    valBuf = Member.P7;
                    break;
                case 7: // P8
                    valBuf = Member.P8;
                    break;
                case 8: // P9
                    valBuf = Member.P9;
                    break;
                case 9: // P10
                    valBuf = Member.P10;
                    break;
                case 10: // P11
                    valBuf = Member.P11;
                    break;
                case 11: // P12
                    valBuf = Member.P12;
                    break;
                case 12: // P13
                    valBuf = Member.P13;
                    break;
                case 13: // P14
                    valBuf = Member.P14;
                    break;
                case 14: // P15
                    valBuf = Member.P15;
                    break;
                case 15: // P16
                    valBuf = Member.P16;
                    break;
                default:
                    valBuf = null;
                    return 0;
            }
            return Meta.MemSize[memId];
        }
        public override bool   SetValue(UObjBase uobj)
        {
            // Copies the whole struct from another UObjExpSetting or a subclass; any other object,
            // including null, gives false.
            if (uobj is UObjExpSetting)
                Member = ((UObjExpSetting)uobj).Member;
            else
                return false;
            return true;
        }
    }
}
