namespace TurboGCS
{
    /// <summary>
    /// 智能规划的启动参数
    /// </summary>
    public static class PlanUtil
    {
        /// <summary>
        /// 当前测区：PrjAdmin.SelectSurvey 选定的名称
        /// </summary>
        public static string CurSurvey { get; set; }
    }
}
