using System;
using System.Linq;

namespace Component.UObj
{

    /////////////////////////////////////////////////////////////////////
    // UObj base class
    /////////////////////////////////////////////////////////////////////
    public abstract class UObjBase
    {
        private int m_InstId;

        public int InstId
        {
            get
            {
                return m_InstId;
            }
            internal set
            {
                m_InstId = value;
            }
        }
        private bool m_ReadOnly;
        public const uint InvalidFieldId = 0xFFFFFFFF;
        /// <summary>
        /// Total bytes across all members, for example 25 for CamState and 32 for SysProbe and
        /// ExpSetting.
        /// </summary>
        public int Size
        {
            get
            {
                return Meta.MemSize.Sum(x => x);
            }
        }
        public bool ReadOnly
        {
            get
            {
                return m_ReadOnly;
            }
            internal set
            {
                m_ReadOnly = value;
            }
        }
        public string MemType(string memName)
        {
            return MemType(MemId(memName));
        }
        /// <summary>
        /// Ids at or above MemCnt report "VOID" instead of throwing.
        /// </summary>
        public string MemType(byte memId)
        {
            if (memId >= Meta.MemCnt)
                return "VOID";
            return Meta.MemType[memId];
        }
        /// <summary>
        /// Returns 255 when no member has this name. Because MemCnt is a byte, 255 is never a valid
        /// id, so MemType(string) then reports "VOID".
        /// </summary>
        public byte MemId(string  memName)
        {
            for (byte i = 0; i < Meta.MemCnt; ++i)
            {
                if (Meta.MemName[i] == memName)
                    return i;
            }
            return byte.MaxValue;
        }

        /** 
         * Get the value of this member with double format.
         */
        public double GetValue(byte memId)
        {
            object valBuf = null;

            GetValue(memId, ref valBuf);
            return Convert.ToDouble(valBuf);
        }

        public override string ToString()
        {
            // Every member goes through double here, so a float such as 0.1f shows with its
            // widened value, not the text of the float.
            string str = "Size:=" + Size + "; Member[]= ";
            for (byte i = 0; i < Meta.MemCnt; ++i)
            {
                object val = null;

                GetValue(i, ref val);
                str += DoubleUtility.ToString(Convert.ToDouble(val))
                    +  " " + Meta.MemName[i] +", ";
            }
            return str;
        }

        public MetaData Meta
        {
            get
            {
                return m_Meta;
            }
            internal set
            {
                m_Meta = value;
            }
        }

        /////////////////////////////////////////////////////////////////////
        // Tool function
        /////////////////////////////////////////////////////////////////////
        public string Dump()
        {
            string strContext = Environment.NewLine;
            for (byte i= 0; i < Meta.MemCnt; ++i)
            {
                object val = null;
                // Unlike ToString, each value prints with its own type's formatting, without
                // conversion to double.
                GetValue(i, ref val);
                strContext += " Member[" + i + "] - " + Meta.MemName[i] 
                            + " :" + val + Environment.NewLine;
            }
            return strContext;
        }        

        /////////////////////////////////////////////////////////////////////
        // Executive framework
        /////////////////////////////////////////////////////////////////////
        public static bool IsValueType(object valObj)
        {
            Type valType = valObj.GetType();
            return valType != (typeof(UObjBase));
        }
        public abstract bool   SetValue(byte memId,  byte[] newVal, int startIndex);
        public abstract int    GetValue(byte memId,  byte[] valBuf, int startIndex);
        public abstract bool   SetValue(byte memId,  object     newVal);
        public abstract int    GetValue(byte memId,  ref object valBuf);
        public abstract bool   SetValue(UObjBase uobj);

        protected UObjBase()
        {
        }

        private MetaData m_Meta;
    }
}
