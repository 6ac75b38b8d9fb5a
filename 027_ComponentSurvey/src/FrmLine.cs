namespace Component.Survey
{
    /// <summary>
    /// 航线设置: CanHold lets terrain following hold the aircraft in place to climb.
    /// </summary>
    public static class FrmLine
    {
        public static bool CanHold { get; set; }
    }
}
