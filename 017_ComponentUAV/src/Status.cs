namespace Component.UAV
{
    /// <summary>
    /// Outcome of a transaction: a code, a text for the user and the style to show it in. The
    /// values are single instances, so they compare with ==.
    /// </summary>
    public sealed class Status
    {
        public static readonly Status Idle = new Status(0x00, "空闲", StatusStyle.Normal);
        public static readonly Status Success = new Status(0x01, "成功", StatusStyle.Success);
        public static readonly Status RspErr = new Status(0x02, "响应错误", StatusStyle.Error);
        public static readonly Status Timeout = new Status(0x03, "超时", StatusStyle.Error);
        public static readonly Status UserCancel = new Status(0x04, "用户取消", StatusStyle.Warning);

        private Status(byte code, string msg, StatusStyle style)
        {
            Code = code;
            Msg = msg;
            Style = style;
        }

        public byte Code { get; }

        public string Msg { get; }

        public StatusStyle Style { get; }

        public override string ToString() => Msg;
    }
}
