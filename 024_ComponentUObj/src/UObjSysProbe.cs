/*
 * Probe object holding four 32-bit integers and four floats in a packed 32-byte struct under type
 * id 9. Member ids 0 to 7 map to D1 to D8 through switch-based overrides of the four UObjBase
 * accessors. Byte buffers are read little-endian, and the fixed metadata table gives each member a
 * width of 4.
 */
using System;
using System.Runtime.InteropServices;

namespace Component.UObj
{
    public class UObjSysProbe : UObjBase
    {
        /////////////////////////////////////////////////////////////////////
        // Meta data definition
        /////////////////////////////////////////////////////////////////////
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public int   D1;
            public int   D2;
            public int   D3;
            public int   D4;
            public float D5;
            public float D6;
            public float D7;
            public float D8;
        }

        /// <summary>
        /// SetValue(UObjBase) assigns this field by value, so copying replaces all eight fields at
        /// once.
        /// </summary>
        public MemberVar Member = new MemberVar();
        private void InitMetaData()
        {
            // Assigning Meta here keeps BuildMeta from running; MemCnt 8 and the array order must
            // match the switch cases.
            Meta = new MetaData();
            Meta.TypeName = "SysProbe";
            Meta.TypeId = 9;
            Meta.InstCnt = 1;
            Meta.IsSetting = false;
            Meta.MemCnt = 8  ;
            Meta.MemSize = new byte[] {4,4,4,4,4,4,4,4};
            Meta.MemName = new string[] {"D1","D2","D3","D4","D5","D6","D7","D8"};
            Meta.MemType = new string[] {"INT32","INT32","INT32","INT32","FLOAT","FLOAT","FLOAT","FLOAT"};
            Meta.MemUnit = new string[] {"-"    ,"-"    ,"-"    ,"-"    ,"-"    ,"-"    ,"-"    ,"-"};
            Meta.MemNote = new string[] {"PfPP" ,"PfPP" ,"PfPP" ,"PfPP" ,"PfPP" ,"PfPP" ,"PfPP" ,"PfPP"};
        }

        /////////////////////////////////////////////////////////////////////
        //  constructor
        /////////////////////////////////////////////////////////////////////
        public UObjSysProbe() : base()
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
                case 0: // D1
                    Member.D1 = (int)valueTypeConvert.ToInt32(newVal, startIndex);
                    break;
                case 1: // D2
                    Member.D2 = (int)valueTypeConvert.ToInt32(newVal, startIndex);
                    break;
                case 2: // D3
                    Member.D3 = (int)valueTypeConvert.ToInt32(newVal, startIndex);
                    break;
                case 3: // D4
                    Member.D4 = (int)valueTypeConvert.ToInt32(newVal, startIndex);
                    break;
                // Floats are read as a little-endian uint bit pattern and reinterpreted, so 00 00
                // 80 3F gives 1.0.
                case 4: // D5
                    Member.D5 = (float)valueTypeConvert.ToSingle(newVal, startIndex);
                    break;
                case 5: // D6
                    Member.D6 = (float)valueTypeConvert.ToSingle(newVal, startIndex);
                    break;
                case 6: // D7
                    Member.D7 = (float)valueTypeConvert.ToSingle(newVal, startIndex);
                    break;
                case 7: // D8
                    Member.D8 = (float)valueTypeConvert.ToSingle(newVal, startIndex);
                    break;
                // An id of 8 or more returns false without touching Member.
                default:
                    return false;
            }
            return true;
        }
        public override int  GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            switch (memId)
            {
                case 0: // D1
                    Utility.Endian.WriteLittleEndian(valBuf, startIndex, Member.D1);
                    break;
                case 1: // D2
                    Utility.Endian.WriteLittleEndian(valBuf, startIndex, Member.D2);
                    break;
                case 2: // D3
                    Utility.Endian.WriteLittleEndian(valBuf, startIndex, Member.D3);
                    break;
                case 3: // D4
                    Utility.Endian.WriteLittleEndian(valBuf, startIndex, Member.D4);
                    break;
                // Floats are written through Utility.Endian.WriteLittleEndian like the integers,
                // and the count returned from Meta.MemSize is 4 for every known id.
                case 4: // D5
                    Utility.Endian.WriteLittleEndian(valBuf, startIndex, Member.D5);
                    break;
                case 5: // D6
                    Utility.Endian.WriteLittleEndian(valBuf, startIndex, Member.D6);
                    break;
                case 6: // D7
                    Utility.Endian.WriteLittleEndian(valBuf, startIndex, Member.D7);
                    break;
                case 7: // D8
                    Utility.Endian.WriteLittleEndian(valBuf, startIndex, Member.D8);
                    break;
                default:
                    return 0;
            }
            return Meta.MemSize[memId];
        }
        public override bool   SetValue(byte memId, object newVal)
        {
            switch (memId)
            {
                // Convert.ToInt32 rounds a double half to even (2.5 gives 2, 3.5 gives 4) and
                // parses text with the current culture, whereas the base overload uses the
                // invariant culture; its exceptions reach the caller.
                case 0: // D1
                    Member.D1 = (int)Convert.ToInt32(newVal);
                    break;
                case 1: // D2
                    Member.D2 = (int)Convert.ToInt32(newVal);
                    break;
                case 2: // D3
                    Member.D3 = (int)Convert.ToInt32(newVal);
                    break;
                case 3: // D4
                    Member.D4 = (int)Convert.ToInt32(newVal);
                    break;
                // Convert.ToSingle accepts any IConvertible: null gives 0, and a double outside
                // float range becomes infinity rather than failing.
                case 4: // D5
                    Member.D5 = (float)Convert.ToSingle(newVal);
                    break;
                case 5: // D6
                    Member.D6 = (float)Convert.ToSingle(newVal);
                    break;
                case 6: // D7
                    Member.D7 = (float)Convert.ToSingle(newVal);
                    break;
                case 7: // D8
                    Member.D8 = (float)Convert.ToSingle(newVal);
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
                // Returns a boxed int or float; the base GetValue(byte) turns either one into a
                // double.
                case 0: // D1
                    valBuf = Member.D1;
                    break;
                case 1: // D2
                    valBuf = Member.D2;
                    break;
                case 2: // D3
                    valBuf = Member.D3;
                    break;
                case 3: // D4
                    valBuf = Member.D4;
                    break;
                case 4: // D5
                    valBuf = Member.D5;
                    break;
                case 5: // D6
                    valBuf = Member.D6;
                    break;
                case 6: // D7
                    valBuf = Member.D7;
                    break;
                case 7: // D8
                    valBuf = Member.D8;
                    break;
                default:
                    valBuf = null;
                    return 0;
            }
            return Meta.MemSize[memId];
        }
        public override bool   SetValue(UObjBase uobj)
        {
            if (uobj is UObjSysProbe)
                Member = ((UObjSysProbe)uobj).Member;
            else
                return false;
            return true;
        }
    }
}
