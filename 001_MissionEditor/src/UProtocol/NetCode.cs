namespace UProtocol
{
    /// <summary>
    /// Codes of the link protocol.
    /// </summary>
    public static class NetCode
    {
        /// <summary>
        /// No chain code: the link is not part of a relay chain.
        /// </summary>
        public const uint NULL_CHAINCODE = 0;
    }
}
