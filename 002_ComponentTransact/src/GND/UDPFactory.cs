namespace Component.GND
{
    public static class UDPFactory
    {
        /// <summary>
        /// The mission bytes one frame of the link carries in a chunk: TPLinkHeader.MaxData less
        /// the chunk's index and offset bytes.
        /// </summary>
        public const int MTU = 250;
    }
}
