namespace Component.UObj
{
    public static class DefineConst
    {
        /// <summary>
        /// Type ids of the RC, auxiliary output and manual command objects.
        /// </summary>
        public enum UOBJ_CLASS : ushort
        {
            RC_IN = 0x58,
            RC_SETTING = 0x59,
            RC_SETTING_EX = 0x5A,
            AUX_GPIO = 0x5B,
            AUX_SERVO = 0x5C,
            MANUAL_CTRL_CMD = 0x5D
        }

        /// <summary>
        /// Kind of an object; the same values as UObjType.
        /// </summary>
        public enum UOBJ_TYPE : byte
        {
            NONE = UObjType.NONE
        }
    }
}
