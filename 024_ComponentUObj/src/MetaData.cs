using System;

namespace Component.UObj
{

    /////////////////////////////////////////////////////////////////////
    // UObj meta data
    /////////////////////////////////////////////////////////////////////
    public class MetaData
    {
        public string   TypeName;
        public byte     TypeId;
        public UInt16   InstCnt;
        public bool     IsSetting;
        /// <summary>
        /// Because MemCnt is a byte, no type can have more than 255 members.
        /// </summary>
        public byte     MemCnt;
        public byte[]   MemSize;
        public string[] MemName;
        public string[] MemType;
        public string[] MemUnit;
        public string[] MemNote;
    }
}
