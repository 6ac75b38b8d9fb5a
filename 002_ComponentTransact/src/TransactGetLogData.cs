using Component.TPLinkNS;
using Component.UAV;
using System;
using System.Diagnostics;
using System.Linq;

using static Component.TPLinkNS.LinkDef;
using System.Runtime.CompilerServices;

namespace Component.Transact
{
    /// <summary>
    /// Reads the metadata of the one log at Meta.Addr into the shared log pool, after a list-read
    /// handshake.
    /// </summary>
    public class TransactGetLogData : TransactBase
    {
        public TransactGetLogData(UAVItem aItem, string name, LogMeta meta) : base(aItem, aItem.DataLink)
        {
            Name = name;
            Timeout = 1000;
            MaxRetryCnt = 3;
            Meta = meta;
            StepTab = () => { Step0(false); return StepInfo; };
        }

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

            // The records are read page after page until the one with this log's own address
            // comes.
            SendRequest(MESSAGE.LOG, (byte)SubLogCmd.ReadAPI, BitConverter.GetBytes(first), Step1, data =>
            {
                int lenth = (int)LogMeta.table.Length;
                byte[] record = Enumerable.Range(0, data.Length / lenth).Select(i => data.Skip(i * lenth).Take(lenth).ToArray())
                    .FirstOrDefault(r => BitConverter.ToUInt32(r, (int)LogMeta.table.Addr) == Meta.Addr);
                first += (ushort)(data.Length / lenth);

                if (record == null)
                {
                    if (data.Length >= lenth && first < count)
                        Step1(false);
                    else
                        NotifyError($"找不到日志(0x{Meta.Addr:X8}).");
                    return;
                }

                // The Meta property stays unchanged; only the pool gets the parsed value.
                var meta = TransactGetLogMeta.CalcMeta(record);

                LogPool.Pull(meta);
                LogPool.TryFlush();
                NotifySuccess();
            }, "读取日志失败");
        }

        private ushort count;
        private ushort first;

        public string FileName { get; private set; } = null;
        /// <summary>
        /// Set only at construction; Step1 looks for its Addr.
        /// </summary>
        public LogMeta Meta { get; }
    }
}
