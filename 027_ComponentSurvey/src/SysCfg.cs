namespace Component.Survey
{
    /// <summary>
    /// 系统配置: settings (Ins) and services (Srvs) of the planner.
    /// </summary>
    public class SysCfg
    {
        public static SysCfg Ins { get; } = new SysCfg();

        public static Srvs Srvs { get; } = new Srvs();

        public RadioMap RadioMap { get; } = new RadioMap();
    }
}
