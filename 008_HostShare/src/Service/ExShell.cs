/*
 * Formats messages for Term.LogMsg; Warn and Error do the same.
 */
namespace HostShare.Service
{
    /// <summary>
    /// 运行信息输出：显示在宿主的消息栏（日志由调用者写）
    /// </summary>
    public static class ExShell
    {
        public static void Warn(string format, params object[] args)
        {
            // With no args the format is used as it is, so braces in a plain message are not read
            // as placeholders.
            string text = args.Length == 0 ? format : string.Format(format, args);
            Term.LogMsg(text);
        }

        public static void Error(string format, params object[] args)
        {
            string text = args.Length == 0 ? format : string.Format(format, args);
            Term.LogMsg(text);
        }
    }
}
