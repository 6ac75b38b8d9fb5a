namespace SettingEditor
{
    /// <summary>
    /// How a battery gauge is read (UObjBatSetting.Type): not at all, through ADC channels, or
    /// over SMBus.
    /// </summary>
    public enum BATTERYTYPE : byte
    {
        NONE = 0,
        ADC = 1,
        SMBUS = 2
    }
}
