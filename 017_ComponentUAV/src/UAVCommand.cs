namespace Component.UAV
{
    /// <summary>
    /// The modules of the setting board whose functions a WinTransact calls (Add).
    /// </summary>
    public enum UAVCommand : byte
    {
        BRD_SYS,
        BRD_MC
    }
}
