/*
 * Downloads the list of log metadata records from the aircraft and keeps them ordered by date and
 * file number. Step0 sends ListRead with 0x00. Step1 asks ReadAPI for the meta block from address
 * 0, cuts the reply into fixed-size DataMap_LogMeta records, feeds each record to LogPool and
 * updates its Delayed value. It then sorts the raw records and parses them again into TDatas. Meta
 * gives TDatas as an array, or null before Step1 has succeeded.
 */
using Component.GIS;
using Component.Share;
using Component.TPLinkNS;
using Component.UAV;
using Component.UObj;
using Component.Utility;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using static Component.TPLinkNS.LinkDef;
using Component.GND;
using static Component.TPLinkNS.TPLinkHeader;
using System.Net.Mail;
using System.Runtime.CompilerServices;

namespace Component.Transact
{
    public partial class TransactGetLogMeta : TransactBase
    {
        /// <summary>
        /// Unlike TransactGetLogData, no target entry is passed in: the whole list is read.
        /// </summary>
        public TransactGetLogMeta(UAVItem aItem, string name) : base(aItem, aItem.DataLink)
        {
            Name = name;
            MaxRetryCnt = 3;
            StepTab = RunReqSteps;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Step0(bool bRetry)
        {
            TransactReq = new()
            {
                Command = TransactReq.CommandMask.Recieve,
                ReNice = TransactReq.nice.O2,
                ToUAV = new()
                {
                    { MakeBufferWithTPLinkHeader(SubLogCmd.ListRead, args : new byte[]{ 0x00 }),
                       (arg0) => {
                           bool bFlag = arg0 == 0x00 || arg0 == 0x01;
                           Console.WriteLine("Step0 Recieve packet (need " + (bFlag ? "Q" : "R") + ") args:{0:x2}", arg0);
                           return bFlag;
                       }
                    }
                }
            };

            // A failed exchange and a successful one whose first status byte is not 0x01 are
            // handled alike. The receive is rearmed with 5 as its second argument, and status 0x11
            // forces Retry. Only a success with 0x01 leaves the result as it is.
            Trans += () =>
            {
                if (TransactRsp.Response != TransactReq.ResponseMask.Success)
                {
                    TransactReq.Override(TransactReq.CommandMask.Recieve, 5);
                    Debug.WriteLine("CmdSubLogList.Meta.Rsp.args:" + TransactRsp.Responses[0].Item2);
                    if (TransactRsp.Responses[0].Item2 == 0x11)
                        TransactRsp.Override(TransactReq.ResponseMask.Retry);
                }
                else if (TransactRsp.Responses[0].Item2 != 0x01)
                {
                    #region case !Success

                    TransactReq.Override(TransactReq.CommandMask.Recieve, 5);
                    Debug.WriteLine("CmdSubLogList.Meta.Rsp.args:" + TransactRsp.Responses[0].Item2);
                    if (TransactRsp.Responses[0].Item2 == 0x11)
                        TransactRsp.Override(TransactReq.ResponseMask.Retry);

                    #endregion
                }
            };
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Step1(bool bRetry)
        {
            Console.WriteLine("transaction id : " + ID + (bRetry ? " Retry" : ""));

            if (bRetry)
            {

                // On a retry with STEP at zero or below, the step gives up with Timeout and builds
                // no request.
                if (STEP <= 0)
                {
                    TransactReq = null;
                    TransactRsp.Override(TransactReq.ResponseMask.Timeout);
                    return;
                }

            }

            // Address 0 starts the meta-file read at its beginning.
            SubData_LogMeta SubAPILogMeta = new()
            {
                Option = SubData_LogMeta.blockOption.Read,
                FileOption = SubData_LogMeta.fileOption.Meta,
                Addr = 0x00
            };

            TransactReq = new()
            {
                Command = TransactReq.CommandMask.Recieve,
                ReNice = TransactReq.nice.O2,
                ToUAV = new() { { MakeBufferWithTPLinkHeader(SubLogCmd.ReadAPI,
                    subdata : UAV.TLVCreator.CreateTLVArray(SubAPILogMeta)
                    ),
                   (arg0) => {
                       bool bFlag = arg0 == 0x00 || arg0 == 0x01;
                       Console.WriteLine("Step1 Recieve packet (need " + (bFlag ? "Q" : "R") + ") args:{0:x2}", arg0);
                       return bFlag;
                   }
                }}
            };

            Trans += () =>
            {
                // A failed read clears TransactReq and leaves TDatas untouched, so Meta keeps
                // whatever an earlier success set, or null.
                if (TransactRsp.Response != TransactReq.ResponseMask.Success)
                {
                    Debug.WriteLine($"There is no Meta to Recieve.");
                    TransactReq = null;
                }
                else
                {
                    byte[] data = (byte[])TransactRsp.Responses[0].resp;
                    // TDatas is replaced on every successful reply, so records from an earlier
                    // reply are dropped.
                    TDatas = new(UDPFactory.MTU / TLVBase.LenthOf(new DataMap_LogData()));

                    Debug.WriteLine("[DEBUG] target length to read MetaData : " + ((uint)data.Length - data.Length % TLVBase.LenthOf(new DataMap_LogMeta())));

                    // The record area is data.Length minus its remainder by the record length, so
                    // a partial trailing record is skipped. For example, 50 bytes with 16-byte
                    // records gives 48 bytes, which is three records.
                    List<byte[]> buffers = new((int)((uint)data.Length - data.Length % TLVBase.LenthOf(new DataMap_LogMeta())));

                    for (int i = 0; i < ((uint)data.Length - data.Length % TLVBase.LenthOf(new DataMap_LogMeta())); i += TLVBase.LenthOf(new DataMap_LogMeta()))
                    {
                        // Metas is rebuilt for every record, so it holds at most the one record
                        // that Pull just accepted. Only those records get a new Delayed value.
                        List<LogMeta> Metas = new(UDPFactory.MTU / TLVBase.LenthOf(new DataMap_LogMeta()));
                        byte[] buffer = data.GetSubBytes(i, TLVBase.LenthOf(new DataMap_LogMeta()));

                        buffers.Add(buffer);

                        LogMeta Meta = TransactGetLogMeta.CalcMeta(buffer);

                        if (LogPool.Pull(Meta))
                            Metas.Add(Meta);

                        // TryFlush runs after every single record, not once per reply.
                        var retmeta = LogPool.TryFlush();

                        for (int idx = 0; idx < Metas.Count; idx++)
                        {
                            var _meta = LogPool.GetLogMeta(Metas[idx]);

                            // Delayed is replaced by an entry of Param.DelayOf, chosen by Delayed
                            // modulo the entry count. Remainders 0 to 3 pick the entry with that
                            // index, and 4 to 8 pick the last one. With five entries and Delayed =
                            // 7, the remainder is 2, which picks DelayOf[2].
                            switch (_meta.Delayed % Param.DelayOf.Count)
                            {
                                case 0: _meta.Delayed = Param.DelayOf.First(); break;
                                case 1: _meta.Delayed = Param.DelayOf[1]; break;
                                case 2: _meta.Delayed = Param.DelayOf[2]; break;
                                case 3: _meta.Delayed = Param.DelayOf[3]; break;
                                case var n when (4 <= (n % Param.DelayOf.Count) && (n % Param.DelayOf.Count) <= 8): _meta.Delayed = Param.DelayOf.Last(); break;
                            }
                        }
                    }

                    // arrbuffer joins the records back to back in a data.Length-sized array. Any
                    // skipped tail stays zero, and the logged figure divides it down to whole
                    // records.
                    byte[] arrbuffer = new byte[data.Length];
                    int offset = 0;
                    foreach (byte[] item in buffers)
                    {
                        Buffer.BlockCopy(item, 0, arrbuffer, offset, item.Length);
                        offset += item.Length;
                    }

                    Debug.WriteLine("[DEBUG] recieved Readapi Respond length : " + arrbuffer.Length / TLVBase.LenthOf(new DataMap_LogMeta()));

                    // Sorting works on the array made by ToArray, so buffers keeps arrival order.
                    var sortedbuffer = buffers.ToArray();

                    // Orders records by the Year, Month and Day bytes, then by GetFileNum, each
                    // ascending. An equal field falls through to the next one, and only equal
                    // dates with equal file numbers compare as 0.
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
                    foreach (var item in sortedbuffer)
                    {
                        // A buffer shorter than one record ends the loop, so no later records are
                        // added to TDatas.
                        if (item.Length >= TLVBase.LenthOf(new DataMap_LogMeta()))
                        {
                            TDatas.Add(CalcMeta(item));
                        }
                        else
                        {
                            break;
                        }
                    }

                    // The records keep the date/file-number order above; 거리에 따른 정렬은 2.0 버전에서는 사용하지 않음.

                    Debug.WriteLine(TDatas.Count);
                }

            };
        }

        /// <summary>
        /// Null until Step1 first succeeds.
        /// </summary>
        TransactionDatas<LogMeta> TDatas;
        public LogMeta[] Meta { get => TDatas?.ToArray(); }
        public SubLogCmd SubCmd { get; }
    }
}
