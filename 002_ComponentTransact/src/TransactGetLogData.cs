/*
 * Reads the metadata of one log entry, given as a LogMeta, from the aircraft over its data link in
 * two steps. Step0 sends a ListRead command with argument byte 0x00. Once that succeeds, it looks
 * up the pool's copy of the entry. Step1 sends a ReadAPI request for the meta block at the entry's
 * address and hands the parsed header to UAV.LogPool. Each step puts its request in TransactReq
 * and appends a handler to Trans, which reads TransactRsp after the exchange.
 */
using Component.GIS;
using Component.Mission;
using Component.TPLinkNS;
using Component.UAV;
using Component.UObj;
using Component.Utility;
using System;
using System.Diagnostics;

using static Component.TPLinkNS.LinkDef;
using System.Runtime.CompilerServices;

namespace Component.Transact
{
    public class TransactGetLogData : TransactBase
    {
        /// <summary>
        /// Meta is a get-only property, so the entry to read is fixed here and cannot change later.
        /// The retry limit is 3.
        /// </summary>
        public TransactGetLogData(UAVItem aItem, string name, LogMeta meta) : base(aItem, aItem.DataLink)
        {
            Name = name;
            MaxRetryCnt = 3;
            Meta = meta;
            StepTab = RunReqSteps;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Step0(bool bRetry)
        {
            // The receive check accepts only status bytes 0x00 and 0x01. It logs "Q" for an
            // accepted byte and "R" for any other, and rejects the others.
            TransactReq = new()
            {
                Command = TransactReq.CommandMask.Recieve,

                ReNice = TransactReq.nice.O2,
                ToUAV = new()
                {
                    { MakeBufferWithTPLinkHeader(SubLogCmd.ListRead, args: new byte[] { 0x00 }),
                       (arg0) => {
                           bool bFlag = arg0 == 0x00 || arg0 == 0x01;
                           Console.WriteLine("Step0 Recieve packet (need " + (bFlag ? "Q" : "R") + ") args:{0:x2}", arg0);
                           return bFlag;
                       }
                    }
                }
            };

            Trans += () =>
            {
                // On failure, the receive is rearmed with 5 as its second argument. A status byte
                // of 0x11 in the first response then turns the result into Retry.
                if (TransactRsp.Response != TransactReq.ResponseMask.Success)
                {
                    TransactReq.Override(TransactReq.CommandMask.Recieve, 5);
                    Debug.WriteLine("CmdSubLogList.Meta.Rsp.args:" + TransactRsp.Responses[0].Item2);
                    if (TransactRsp.Responses[0].Item2 == 0x11)
                        TransactRsp.Override(TransactReq.ResponseMask.Retry);
                }
                else if(ReadyToFulFill())
                {
                    // When ReadyToFulFill holds, the step checks the pool's stored version of Meta
                    // rather than the Meta property. If that entry's Protect flag is clear, the
                    // step rearms one receive and answers Retry.
                    LogMeta meta = UAV.LogPool.GetLogMeta(Meta);
                    if (!meta.Protect)
                    {
                        TransactReq.Override(TransactReq.CommandMask.Recieve, max_loop: 1);
                        TransactRsp.Override(TransactReq.ResponseMask.Retry);
                    }

                }
            };
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Step1(bool bRetry)
        {
            Console.WriteLine("transaction id : " + ID + (bRetry ? " Retry" : ""));

            if (bRetry)
            {

                // On a retry with STEP at zero or below, the request is dropped and the result
                // forced to Timeout before a new request is built.
                if (STEP <= 0)
                {
                    TransactReq = null;
                    TransactRsp.Override(TransactReq.ResponseMask.Timeout);
                    return;
                }

            }

            // Asks for a block read of the meta file at Meta.Addr. Meta.Protect is also passed to
            // the header builder in the request below.
            SubData_LogMeta SubAPILogMeta = new()
            {
                Option = SubData_LogMeta.blockOption.Read,
                FileOption = SubData_LogMeta.fileOption.Meta,
                Addr = Meta.Addr
            };


            TransactReq = new()
            {
                Command = TransactReq.CommandMask.Recieve,
                ReNice = TransactReq.nice.O2,
                ToUAV = new() { { MakeBufferWithTPLinkHeader(SubLogCmd.ReadAPI, Meta.Protect,
                    subdata: UAV.TLVCreator.CreateTLVArray<SubData_LogMeta>(SubAPILogMeta)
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
                if(TransactRsp.Response == TransactReq.ResponseMask.Success)
                {
                    // Only the first response's payload is used. Its first TPLinkHeader.Lenth
                    // bytes are split off as the header, and both the header and the whole payload
                    // go to TransactGetLogMeta.CalcMetaHeader.
                    byte[] data = (byte[])TransactRsp.Responses[0].resp;
                    byte[] header = data.GetSubBytes(0, TPLinkHeader.Lenth);

                    // Only the pool gets the parsed value; the Meta property stays unchanged.
                    UAV.LogPool.Pull(TransactGetLogMeta.CalcMetaHeader(header, data));
                    UAV.LogPool.TryFlush();
                }

            };
        }

        public string FileName { get; private set; } = null;
        public LogMeta Meta { get; }
    }
}
