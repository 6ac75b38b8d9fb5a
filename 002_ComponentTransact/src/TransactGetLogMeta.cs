using Component.TPLinkNS;
using Component.UAV;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using static Component.TPLinkNS.LinkDef;
using System.Runtime.CompilerServices;

namespace Component.Transact
{
    public partial class TransactGetLogMeta : TransactBase
    {
        public TransactGetLogMeta(UAVItem aItem, string name) : base(aItem, aItem.DataLink)
        {
            Name = name;
            Timeout = 1000;
            MaxRetryCnt = 3;
            StepTab = () => { Step0(false); return StepInfo; };
        }

        /// <summary>
        /// The list read tells how many logs the aircraft holds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Step0(bool bRetry)
        {
            SendRequest(MESSAGE.LOG, (byte)SubLogCmd.ListRead, null, Step0, rsp =>
            {
                count = BitConverter.ToUInt16(rsp, 0);
                Debug.WriteLine("CmdSubLogList.Meta.Rsp.count:" + count);
                Step1(false);
            }, "读取日志列表失败");
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Step1(bool bRetry)
        {
            Console.WriteLine("transaction id : " + Name + (bRetry ? " Retry" : ""));

            // The read starts at the first record not held yet, and the reply is split into as
            // many whole records as it holds.
            SendRequest(MESSAGE.LOG, (byte)SubLogCmd.ReadAPI, BitConverter.GetBytes((ushort)buffers.Count), Step1, data =>
            {
                int lenth = (int)LogMeta.table.Length;

                // Only whole records are parsed. With 100 bytes and 17-byte records, 85 bytes
                // give five records and the trailing 15 are dropped.
                Debug.WriteLine("[DEBUG] target length to read MetaData : " + ((uint)data.Length - data.Length % lenth));

                for (int i = 0; i < ((uint)data.Length - data.Length % lenth); i += lenth)
                {
                    byte[] buffer = data.Skip(i).Take(lenth).ToArray();

                    buffers.Add(buffer);

                    LogMeta Meta = TransactGetLogMeta.CalcMeta(buffer);

                    LogPool.Pull(Meta);
                }

                // An answer without a record ends the list even when fewer records than
                // counted came.
                if (data.Length >= lenth && buffers.Count < count)
                {
                    Step1(false);
                    return;
                }

                LogPool.TryFlush();

                var sortedbuffer = buffers.ToArray();

                // Orders records ascending by the Year, Month and Day bytes, then by
                // GetFileNum. Equal keys compare as 0, and Array.Sort keeps no fixed order
                // between them.
                Func<byte[], byte[], int> comparer = (byte[] Meta1, byte[] Meta2) =>
                {
                    int Meta1FileNum = GetFileNum(Meta1);
                    int Meta2FileNum = GetFileNum(Meta2);

                    if (Meta1[(int)LogMeta.table.Year] > Meta2[(int)LogMeta.table.Year])
                        return 1;
                    else if (Meta1[(int)LogMeta.table.Year] == Meta2[(int)LogMeta.table.Year])
                    {
                        if (Meta1[(int)LogMeta.table.Month] > Meta2[(int)LogMeta.table.Month])
                            return 1;
                        else if (Meta1[(int)LogMeta.table.Month] == Meta2[(int)LogMeta.table.Month])
                        {
                            if (Meta1[(int)LogMeta.table.Day] > Meta2[(int)LogMeta.table.Day])
                                return 1;
                            else if (Meta1[(int)LogMeta.table.Day] == Meta2[(int)LogMeta.table.Day])
                            {
                                if (Meta1FileNum > Meta2FileNum)
                                    return 1;
                                else if (Meta1FileNum == Meta2FileNum)
                                {
                                    return 0;
                                }
                                else
                                {
                                    return -1;
                                }
                            }
                            else
                            {
                                return -1;
                            }
                        }
                        else
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        return -1;
                    }
                };

                Array.Sort(sortedbuffer, new Comparison<byte[]>(comparer));
                TDatas = sortedbuffer.Select(item => LogPool.GetLogMeta(TransactGetLogMeta.CalcMeta(item))).ToList();

                Debug.WriteLine(TDatas.Count);
                NotifySuccess();
            }, "读取日志失败");
        }

        /// <summary>
        /// One record (LogMeta.table layout); the name is the start time and the file number.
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

        public static int GetFileNum(byte[] record) => BitConverter.ToUInt16(record, (int)LogMeta.table.FileNum);

        private ushort count;
        private readonly List<byte[]> buffers = new List<byte[]>();
        List<LogMeta> TDatas;
        /// <summary>
        /// Returns a new array on each call, or null while TDatas is unset; Step1 sets TDatas only
        /// after a successful read.
        /// </summary>
        public LogMeta[] Meta { get => TDatas?.ToArray(); }
        public SubLogCmd SubCmd { get; }
    }
}
