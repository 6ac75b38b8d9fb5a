using System;
using System.Linq;
using Component.UAV;
using Component.Utility;

namespace Component.Transact
{
    /// <summary>
    /// Log metadata from the records the aircraft sends (LogMeta.table layout).
    /// </summary>
    public partial class TransactGetLogMeta
    {
        /// <summary>
        /// The metadata of one record; its name is the start time and the file number
        /// (yyMMdd_HHmmss_fileNum).
        /// </summary>
        public static LogMeta CalcMeta(byte[] record)
        {
            return new LogMeta
            {
                Addr = BitConverter.ToUInt32(record, (int)LogMeta.table.Addr),
                Protect = record[(int)LogMeta.table.Protect] != 0,
                Name = string.Format("{0:00}{1:00}{2:00}_{3:00}{4:00}{5:00}_{6}", record[(int)LogMeta.table.Year], record[(int)LogMeta.table.Month],
                    record[(int)LogMeta.table.Day], record[(int)LogMeta.table.Hour], record[(int)LogMeta.table.Minute],
                    record[(int)LogMeta.table.Second], GetFileNum(record))
            };
        }

        /// <summary>
        /// The metadata of the record in data whose address header starts with.
        /// </summary>
        public static LogMeta CalcMetaHeader(byte[] header, byte[] data)
        {
            var lenth = TLVBase.LenthOf(new DataMap_LogMeta());
            var addr = BitConverter.ToUInt32(header, (int)LogMeta.table.Addr);
            return CalcMeta(Enumerable.Range(0, data.Length / lenth).Select(i => data.GetSubBytes(i * lenth, lenth))
                .First(r => BitConverter.ToUInt32(r, (int)LogMeta.table.Addr) == addr));
        }

        public static int GetFileNum(byte[] record) => BitConverter.ToUInt16(record, (int)LogMeta.table.FileNum);
    }
}
