/*
 * Reads the position list from the aircraft and turns it into LogMeta records. Step0 sends
 * ListRead with 0x00. Step1 sends the Position list command, cuts the reply into
 * DataMap_LogMeta-sized records, parses each with TransactGetLogMeta.CalcMeta and pulls it into
 * LogPool. Items returns the parsed array, or null before the first success.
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
    public class TransactGetPosList : TransactBase
    {
        public TransactGetPosList(UAVItem aItem) : base(aItem, aItem.DataLink)
        {
            Name = "读取POS列表";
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

            Trans += () =>
            {
                // Here the passing status is 0x00, not 0x01 as in TransactGetLogMeta. Any other
                // status rearms the receive with 5 as its second argument, and 0x11 forces Retry.
                if (TransactRsp.Response != TransactReq.ResponseMask.Success)
                {
                    TransactReq.Override(TransactReq.CommandMask.Recieve, 5);
                    Debug.WriteLine("CmdSubLogList.Meta.Rsp.args:" + TransactRsp.Responses[0].Item2);
                    if (TransactRsp.Responses[0].Item2 == 0x11)
                        TransactRsp.Override(TransactReq.ResponseMask.Retry);
                }
                else if (TransactRsp.Responses[0].Item2 != 0x00)
                {
                    TransactReq.Override(TransactReq.CommandMask.Recieve, 5);
                    Debug.WriteLine("CmdSubLogList.Meta.Rsp.args:" + TransactRsp.Responses[0].Item2);
                    if (TransactRsp.Responses[0].Item2 == 0x11)
                        TransactRsp.Override(TransactReq.ResponseMask.Retry);
                }
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Step1(bool bRetry)
        {
            Console.WriteLine("transaction id : " + ID + (bRetry ? " Retry" : ""));

            if (bRetry)
            {
                // On a retry with STEP at zero or below, the step ends with Timeout and builds no
                // request.
                if (STEP <= 0)
                {
                    TransactReq = null;
                    TransactRsp.Override(TransactReq.ResponseMask.Timeout);
                    return;
                }
            }

            // TransactRsp.NeedMoreByte serves as the receive check here in place of a status-byte
            // lambda.
            TransactReq = new()
            {
                Command = TransactReq.CommandMask.Recieve,
                ReNice = TransactReq.nice.O2,
                ToUAV = new() {
                    { MakeBufferWithTPLinkHeader(SubListCmd.Position),
                       TransactRsp.NeedMoreByte }
                }
            };

            Trans += () =>
            {
                // A failure clears TransactReq and leaves _items as it was.
                if (TransactRsp.Response != TransactReq.ResponseMask.Success)
                {
                    Debug.WriteLine($"There is no Meta to Recieve.");
                    TransactReq = null;

                }
                else
                {
                    byte[] data = (byte[])TransactRsp.Responses[0].resp;

                    // Records are a DataMap_LogMeta long, and trailing bytes short of a record are
                    // ignored. With 50 bytes and 16-byte records, three items are parsed and 2
                    // bytes dropped.
                    LogMeta[] items = new LogMeta[data.Length / TLVBase.LenthOf(new DataMap_LogMeta())];
                    for (int i = 0; i + TLVBase.LenthOf(new DataMap_LogMeta()) <= data.Length; i += TLVBase.LenthOf(new DataMap_LogMeta()))
                        LogPool.Pull(items[i / TLVBase.LenthOf(new DataMap_LogMeta())] = TransactGetLogMeta.CalcMeta(data.GetSubBytes(i, TLVBase.LenthOf(new DataMap_LogMeta()))));

                    // TryFlush runs once, after all records are pulled, rather than once per
                    // record as in TransactGetLogMeta.
                    LogPool.TryFlush();

                    // _items receives every parsed record, whether or not Pull accepted it.
                    _items = items;
                }
            };
        }

        LogMeta[] _items;
        public LogMeta[] Items { get => _items; }
    }
}
