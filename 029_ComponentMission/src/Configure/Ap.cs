namespace Component.Mission.Configure
{
    /// <summary>
    /// How an instruction's pattern is shown (AD_*), and the data rule the instructions share.
    /// </summary>
    static class Ap
    {
        /// <summary>
        /// The pattern is not shown.
        /// </summary>
        public const byte AD_NIL8 = 0;
        public const byte AD_UINT8 = 1;
        public const byte AD_UINT16 = 2;

        public struct DataRuleStruct
        {
            public const byte APID_COMMON = 0;

            /// <summary>
            /// The delay distance in cm for defTrans samples of 8 ns: light goes out and back 1.2 m
            /// a sample, so 100 samples give 12,000 cm.
            /// </summary>
            public static uint GetCommonDelayDist(int defTrans)
            {
                return unchecked((uint)defTrans * 120u);
            }
        }
    }
}
