namespace Firmware
{
    /// <summary>
    /// Which settings the parameter editor leaves out of its list.
    /// </summary>
    public static class CompetitionUtil
    {
        /// <summary>
        /// A setting the board holds unset (its flash word erased, 0xFFFFFFFF) is not shown.
        /// </summary>
        public static bool IsNeedHide(uint id, uint value) => value == uint.MaxValue;
    }
}
