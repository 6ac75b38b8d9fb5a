namespace Component.TPLinkNS
{
    /// <summary>
    /// What the link tells of itself: the settings it runs with.
    /// </summary>
    public class IPInfo
    {
        public class IPSettings
        {
            /// <summary>
            /// Bytes of data a request carries in one chunk.
            /// </summary>
            public int ChunkSize { get; set; } = LinkDef.MissionPart;
        }

        public IPSettings Settings { get; } = new IPSettings();
    }
}
