namespace RTKBase
{
    /// <summary>The window's texts.</summary>
    public static class Strings
    {
        /// <summary>The connect button's caption; OnBtnConn_Click compares the caption with this text.</summary>
        public const string connect = "连 接";
        public const string disConnect = "断 开";
        public const string selectConn = "请选择连接端口。";
        public const string connRestart = "请先断开当前连接，再切换连接方式。";
        public const string connectedToNtripCaster = "已连接NTRIP服务器";
        public const string couldNotConnectNTRIPCaster = "无法连接NTRIP服务器。";
        public const string logOoutCaster = "已退出NTRIP服务器";
        public const string radioStartupFailed1 = "读取电台状态失败。";
    }
}
