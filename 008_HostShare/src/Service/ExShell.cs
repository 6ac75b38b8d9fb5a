namespace HostShare.Service
{
    /// <summary>
    /// 运行信息输出：写入日志并显示在宿主的消息栏
    /// </summary>
    public static class ExShell
    {
        public static void Warn(string format, params object[] args)
        {
            string text = args.Length == 0 ? format : string.Format(format, args);
            LogHelper.WriteLog(LogHelper.LogType.Warn, text);
            Term.LogMsg(text);
        }

        public static void Error(string format, params object[] args)
        {
            string text = args.Length == 0 ? format : string.Format(format, args);
            LogHelper.WriteLog(LogHelper.LogType.Error, text);
            Term.LogMsg(text);
        }
    }
}
