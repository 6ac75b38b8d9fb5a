/*
 * Camera state object built on a packed 25-byte Member struct holding attitude, position and a
 * timestamp. It has a fixed metadata table with type id 21 and hand-written per-id switches that
 * replace the reflection-based accessors of UObjBase. Ids 0 to 8 follow struct order, and the byte
 * overloads read and write little-endian. Double properties convert the stored integers to
 * degrees, metres and seconds.
 */
using System;
using System.Runtime.InteropServices;

namespace Component.UObj
{
    public class UObjCamState : UObjBase
    {
        /////////////////////////////////////////////////////////////////////
        // Meta data definition
        /////////////////////////////////////////////////////////////////////
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public ushort SN;
            public short  Roll;
            public short  Pitch;
            public ushort Yaw;
            public int    Lat;
            public int    Lng;
            public int    Alt;
            public uint   TS;
            public byte   Test;
        }

        /// <summary>
        /// Value-type field that the switches below update in place; UObjBase's reflection also
        /// finds it by the name Member.
        /// </summary>
        public MemberVar Member = new MemberVar();

        /// <summary>
        /// Member's position and time in the units a position export writes: Lat and Lng in degrees
        /// (Member holds 1e-7 degree), Height in metres (Member.Alt holds millimetres), UTC from TS
        /// (milliseconds).
        /// </summary>
        public double Lat { get => Member.Lat / 1e7; set => Member.Lat = (int)Math.Round(value * 1e7); }
        /// <summary>
        /// Stored as integers in units of 1e-7 degree: 31.5 becomes 315000000, and the setter
        /// rounds, so 12.34567891 stores 123456789.
        /// </summary>
        public double Lng { get => Member.Lng / 1e7; set => Member.Lng = (int)Math.Round(value * 1e7); }
        /// <summary>
        /// Height 12.3456 m becomes 12345.6 mm, rounded to 12346; the getter then returns 12.346.
        /// </summary>
        public double Height { get => Member.Alt / 1000.0; set => Member.Alt = (int)Math.Round(value * 1000); }
        /// <summary>
        /// TS 12345 ms gives 12 s and 345000000 ns. Even the largest uint TS fits both int fields,
        /// at about 4294967 s and at most 999000000 ns.
        /// </summary>
        public UtcTime UTC => new UtcTime { Int32Sec = (int)(Member.TS / 1000), NsSec = (int)(Member.TS % 1000) * 1000000 };

        /// <summary>
        /// A time as whole seconds and the nanoseconds past them.
        /// </summary>
        public struct UtcTime
        {
            public int Int32Sec;
            public int NsSec;
        }

        private void InitMetaData()
        {
            // Assigning Meta here means BuildMeta never runs for this class, so the arrays must
            // stay in id order and in step with the switch cases and the struct field types.
            Meta = new MetaData();
            Meta.TypeName = "CamState";
            Meta.TypeId = 21;
            Meta.InstCnt = 1;
            Meta.IsSetting = false;
            Meta.MemCnt = 9  ;
            // These widths are what the GetValue overloads return, such as 4 for Lat and 1 for
            // Test.
            Meta.MemSize = new byte[] {2,2,2,2,4,4,4,4,1};
            Meta.MemName = new string[] {"SN","Roll","Pitch","Yaw","Lat","Lng","Alt","TS","Test"};
            Meta.MemType = new string[] {"UINT16","INT16","INT16","UINT16","INT32","INT32","INT32","UINT32","UINT8"};
            Meta.MemUnit = new string[] {"n"      ,"-"   ,"-"    ,"-"    ,"-"  ,"-"  ,"-"   ,"ms"  ,"-"};
            Meta.MemNote = new string[] {"设备序列号","横滚角","俯仰角","航向角","纬度","经度","海拔高","时间戳","数据】位置::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::指令对象的类型 \n\t 0) asq::SensorData; 1) obj_state_estimator; [Test]ddg : 200. Hello world.! 200. Hello world, the data! Hello world.! 200. Hello world,er"};
        }

        /////////////////////////////////////////////////////////////////////
        //  constructor
        /////////////////////////////////////////////////////////////////////
        public UObjCamState() : base()
        {
            InitMetaData();
        }

        /////////////////////////////////////////////////////////////////////
        //  Operation Function List
        /////////////////////////////////////////////////////////////////////
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            // Each case reads little-endian through valueTypeConvert, whatever the host order.
            // There is no length check, so a buffer too short for the member throws
            // IndexOutOfRangeException; an unknown id returns false with Member unchanged.
            switch (memId)
            {
                case 0: // SN
                    Member.SN = (ushort)valueTypeConvert.ToUInt16(newVal, startIndex);
                    break;
                case 1: // Roll
                    Member.Roll = (short)valueTypeConvert.ToInt16(newVal, startIndex);
                    break;
                case 2: // Pitch
                    Member.Pitch = (short)valueTypeConvert.ToInt16(newVal, startIndex);
                    break;
                case 3: // Yaw
                    Member.Yaw = (ushort)valueTypeConvert.ToUInt16(newVal, startIndex);
                    break;
                case 4: // Lat
                    Member.Lat = (int)valueTypeConvert.ToInt32(newVal, startIndex);
                    break;
                case 5: // Lng
                    Member.Lng = (int)valueTypeConvert.ToInt32(newVal, startIndex);
                    break;
                case 6: // Alt
                    Member.Alt = (int)valueTypeConvert.ToInt32(newVal, startIndex);
                    break;
                case 7: // TS
                    Member.TS = (uint)valueTypeConvert.ToUInt32(newVal, startIndex);
                    break;
                case 8: // Test
                    Member.Test = (byte)newVal[startIndex];
                    break;
                default:
                    return false;
            }
            return true;
        }
        public override int  GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            // Multi-byte members are written through Utility.Endian.WriteLittleEndian and Test as
            // one raw byte. The returned count comes from Meta.MemSize, so it must match the field
            // type.
            switch (memId)
            {
                case 0: // SN
                    Utility.Endian.WriteLittleEndian(valBuf, startIndex, Member.SN);
                    break;
                case 1: // Roll
                    Utility.Endian.WriteLittleEndian(valBuf, startIndex, Member.Roll);
                    break;
                case 2: // Pitch
                    Utility.Endian.WriteLittleEndian(valBuf, startIndex, Member.Pitch);
                    break;
                case 3: // Yaw
                    Utility.Endian.WriteLittleEndian(valBuf, startIndex, Member.Yaw);
                    break;
                case 4: // Lat
                    Utility.Endian.WriteLittleEndian(valBuf, startIndex, Member.Lat);
                    break;
                case 5: // Lng
                    Utility.Endian.WriteLittleEndian(valBuf, startIndex, Member.Lng);
                    break;
                case 6: // Alt
                    Utility.Endian.WriteLittleEndian(valBuf, startIndex, Member.Alt);
                    break;
                case 7: // TS
                    Utility.Endian.WriteLittleEndian(valBuf, startIndex, Member.TS);
                    break;
                case 8: // Test
                    valBuf[startIndex] = Member.Test;
                    break;
                default:
                    return 0;
            }
            return Meta.MemSize[memId];
        }
        public override bool   SetValue(byte memId, object newVal)
        {
            // Unlike the base overload, Convert exceptions are not caught here: "abc" throws
            // FormatException to the caller. A null value converts to 0 through Convert.ToInt32,
            // so SetValue(0, null) sets SN to 0 and returns true.
            switch (memId)
            {
                case 0: // SN
                    Member.SN = (ushort)Convert.ToInt32(newVal);
                    break;
                case 1: // Roll
                    Member.Roll = (short)Convert.ToInt32(newVal);
                    break;
                case 2: // Pitch
                    Member.Pitch = (short)Convert.ToInt32(newVal);
                    break;
                case 3: // Yaw
                    Member.Yaw = (ushort)Convert.ToInt32(newVal);
                    break;
                case 4: // Lat
                    Member.Lat = (int)Convert.ToInt32(newVal);
                    break;
                case 5: // Lng
                    Member.Lng = (int)Convert.ToInt32(newVal);
                    break;
                case 6: // Alt
                    Member.Alt = (int)Convert.ToInt32(newVal);
                    break;
                case 7: // TS
                    Member.TS = (uint)Convert.ToUInt32(newVal);
                    break;
                case 8: // Test
                    Member.Test = (byte)Convert.ToByte(newVal);
                    break;
                default:
                    return false;
            }
            return true;
        }
        public override int    GetValue(byte memId, ref object valBuf)
        {
            // Boxes the field in its own type, such as a ushort for SN; an unknown id sets valBuf
            // to null and returns 0.
            switch (memId)
            {
                case 0: // SN
                    valBuf = Member.SN;
                    break;
                case 1: // Roll
                    valBuf = Member.Roll;
                    break;
                case 2: // Pitch
                    valBuf = Member.Pitch;
                    break;
                case 3: // Yaw
                    valBuf = Member.Yaw;
                    break;
                case 4: // Lat
                    valBuf = Member.Lat;
                    break;
                case 5: // Lng
                    valBuf = Member.Lng;
                    break;
                case 6: // Alt
                    valBuf = Member.Alt;
                    break;
                case 7: // TS
                    valBuf = Member.TS;
                    break;
                case 8: // Test
                    valBuf = Member.Test;
                    break;
                default:
                    valBuf = null;
                    return 0;
            }
            return Meta.MemSize[memId];
        }
        public override bool   SetValue(UObjBase uobj)
        {
            // The is test also accepts a subclass of UObjCamState, and assigning the struct copies
            // all nine fields at once.
            if (uobj is UObjCamState)
                Member = ((UObjCamState)uobj).Member;
            else
                return false;
            return true;
        }
    }
}
