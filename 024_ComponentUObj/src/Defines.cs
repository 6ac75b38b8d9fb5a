namespace Component.UObj
{
    public static class Defines
    {
        /// <summary>
        /// Member ids of the three-axis objects.
        /// </summary>
        public enum ID : byte
        {
            X,
            Y,
            Z
        }

        /// <summary>
        /// Command of a transmitted message: ask for a read-only member, or set a member.
        /// </summary>
        public enum CMD_TYPE : byte
        {
            SENSOR_REQ_INFO,
            SENSOR_SET_VALUE
        }
    }
}
