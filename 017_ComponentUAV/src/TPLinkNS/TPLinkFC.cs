using Component.UAV;

namespace Component.TPLinkNS
{
    /// <summary>
    /// The flight controller at the end of a link, which the setting board's transactions address.
    /// </summary>
    public class TPLinkFC
    {
        public TPLinkFC(TPLink link) => Link = link;

        /// <summary>
        /// A controller in place of one whose transaction failed, on the same link.
        /// </summary>
        public TPLinkFC(TPLinkFC fc) : this(fc.Link)
        {
        }

        public TPLink Link { get; }

        /// <summary>
        /// Reads the controller's settings with the transaction (one of its setting board).
        /// </summary>
        public void GetSett(WinTransact trans) => trans.Start();
    }
}
