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
    /// Reads the position list into Items and the shared log pool, after a list-read handshake
    /// whose status must be 0x00.
    /// </summary>
    public class TransactGetPosList : TransactBase
    {
        public TransactGetPosList(UAVItem aItem) : base(aItem, aItem.DataLink)
        {
            Name = "读取POS列表";
            Timeout = 1000;
            MaxRetryCnt = 3;
            StepTab = () => { Step0(false); return StepInfo; };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Step0(bool bRetry)
        {
            SendRequest(MESSAGE.LOG, (byte)SubLogCmd.ListRead, null, Step0, rsp =>
            {
                byte args = TPLinkHeader.Code(RspData);
                Debug.WriteLine("CmdSubLogList.Meta.Rsp.args:" + args);
                if (args != (byte)RspCode.OK)
                    NotifyError($"读取日志列表失败(0x{args:X2}).");
                else
                    Step1(false);
            }, "读取日志列表失败");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Step1(bool bRetry)
        {
            Console.WriteLine("transaction id : " + Name + (bRetry ? " Retry" : ""));

            SendRequest(MESSAGE.LIST, (byte)SubListCmd.Position, null, Step1, data =>
            {
                int lenth = (int)LogMeta.table.Length;

                // Records are LogMeta.table.Length bytes long, and trailing bytes short of a
                // record are ignored. With 40 bytes and 17-byte records, two items are parsed
                // and 6 bytes dropped.
                LogMeta[] items = new LogMeta[data.Length / lenth];
                for (int i = 0; i + lenth <= data.Length; i += lenth)
                    LogPool.Pull(items[i / lenth] = TransactGetLogMeta.CalcMeta(data.Skip(i).Take(lenth).ToArray()));

                LogPool.TryFlush();

                // Items is replaced only after every record has been pulled and the pool
                // flushed.
                _items = items;
                NotifySuccess();
            }, "读取POS列表失败");
        }

        LogMeta[] _items;
        public LogMeta[] Items { get => _items; }
    }
}
