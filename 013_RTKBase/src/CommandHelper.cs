namespace RTKBase
{
    public static class CommandHelper
    {
        /// <summary>Lights only the radio's LED with the number (1 failure, 5 NTRIP streaming).</summary>
        public static void LedOnly(int led)
        {
            MainProxy.MsgMain(CmdEnum.LedOnly, led);
        }
    }
}
