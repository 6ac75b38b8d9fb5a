namespace Firmware
{
    /// <summary>
    /// Stage of a firmware update in the bootloader.
    /// </summary>
    public enum ActionState
    {
        Initialized,   // 擦除
        EnterMode,     // 进入IAP模式
        Erased,        // IAP模式已进入
        Downloading,   // 下载中
        Verify,        // 校验中
        None
    }
}
