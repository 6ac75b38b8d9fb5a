using System;
using System.Linq;
using System.Threading.Tasks;
using Component.UAV;
using Component.UObj;
using HostShare;

namespace PluginAbs
{
    public static class UavExtensions
    {
        /// <summary>
        /// Writes the values the aircraft keeps and tells the outcome through Host.PromptProc:
        /// "license" goes to the aircraft's License object (four words, given as 32 hex digits;
        /// '-' and blanks are skipped), saved to its flash. A value the aircraft's object table has
        /// no place for (as "indate") is not sent and is named in the prompt. The task gives
        /// whether the write succeeded.
        /// </summary>
        public static Task<bool> SetMultValueAsync(this Component.UAV.UAV uav, TargetParaList paras)
        {
            var done = new TaskCompletionSource<bool>();
            var license = paras.FirstOrDefault(p => p.Name == "license");
            var unsent = string.Join(", ", paras.Where(p => p != license).Select(p => p.Name));
            var hex = Convert.ToString(license?.Value)?.Replace("-", "").Replace(" ", "");
            if (uav == null || hex == null || hex.Length != 32 || !hex.All(Uri.IsHexDigit))
            {
                Host.PromptProc?.Invoke(uav == null ? "未连接飞机" : "License 应为32位十六进制数");
                done.SetResult(false);
                return done.Task;
            }

            var obj = new UObjLicense();
            obj.Member.D1 = Convert.ToUInt32(hex.Substring(0, 8), 16);
            obj.Member.D2 = Convert.ToUInt32(hex.Substring(8, 8), 16);
            obj.Member.D3 = Convert.ToUInt32(hex.Substring(16, 8), 16);
            obj.Member.D4 = Convert.ToUInt32(hex.Substring(24, 8), 16);
            var trans = uav.NewTransactWriteUObj(new UObjBase[] { obj }, true);
            trans.EvTransactDone += s =>
            {
                Host.PromptProc?.Invoke((trans.TransactSucc ? "License 写入成功" : "License 写入失败: " + trans.RspError)
                                        + (unsent.Length > 0 ? "\n飞机没有此参数, 未写入: " + unsent : ""));
                done.SetResult(trans.TransactSucc);
            };
            uav.BeginTransact(trans);
            return done.Task;
        }
    }
}
