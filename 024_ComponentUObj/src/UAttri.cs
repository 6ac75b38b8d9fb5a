namespace Component.UObj
{
    /// <summary>
    /// Attributes of a UObj: a setting is READ_WRITE, telemetry READ_ONLY.
    /// </summary>
    public class UAttri
    {
        public enum CfgType
        {
            READ_ONLY,
            READ_WRITE
        }

        public CfgType Cfg { get; set; }
    }
}
