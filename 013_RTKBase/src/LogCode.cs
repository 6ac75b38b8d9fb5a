namespace RTKBase
{
    /// <summary>What a log entry records.</summary>
    public enum LogCode
    {
        BinaryCheckSum,
        E800UpgradeReportFailed,
        NTRIPConnectFailed,
        NTRIPConnected,
        NTRIPDisconnected
    }
}
