namespace Share
{
    public static class UavEnum
    {
        /// <summary>
        /// Command ids of the message objects; they follow 0x1501 to 0x1503, the ids of the target
        /// position, attitude and rate.
        /// </summary>
        public enum enumMsgId
        {
            MSG_CIRCLE_STATE_ID = 0x1504,
            MSG_FLY_ADMIN_ID = 0x1505
        }
    }
}
