namespace Commons
{
    /// <summary>
    /// Labels of a mission's settings, indexed by the setting's value.
    /// </summary>
    public static class MissionCfgItem
    {
        /// <summary>
        /// Height reference of the mission (UAVMission.CfgAutoHgt).
        /// </summary>
        public static readonly string[] CfgAutoHgtStr = { "相对高度", "海拔高度", "距地高度" };
    }
}
