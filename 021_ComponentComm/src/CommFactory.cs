using System;

namespace Component.Comm
{
    /// <summary>
    /// Communication Factory
    /// </summary>
    public static partial class CommFactory
    {
        /// <summary>
        /// Communication Types
        /// </summary>
        private enum CommType
        {
	        /// <summary>
            /// NONE
            /// </summary>
            NONE = 0,
            /// <summary>
            /// RS232
            /// </summary>
            RS232 = 1,
            /// <summary>
            /// RS422
            /// </summary>
            RS422 = 2,
            /// <summary>
            /// RS485
            /// </summary>
            RS485 = 3,
            /// <summary>
            /// USB
            /// </summary>
            USB = 4,
            /// <summary>
            /// USB HID
            /// </summary>
            USB_HID = 5,
            /// <summary>
            /// USB CDC
            /// </summary>
            USB_CDC = 6,
            /// <summary>
            /// USB PCI
            /// </summary>
            USB_PA = 7,
            /// <summary>
            /// USB F35 Uart
            /// </summary>
            USB_F35 = 8,
            /// <summary>
            /// USB CHL
            /// </summary>
            USB_CHL = 9,
            /// <summary>
            /// Tcp Ip Server
            /// </summary>
            TCP_IP_SERVER = 10,
            /// <summary>
            /// Tcp Ip Client
            /// </summary>
            TCP_IP_CLIENT = 11,
            /// <summary>
            /// Ethernet TCP
            /// </summary>
            ETHERNET_TCP = 12,  // TCP/IP TCPIP Ethernet Client
            /// <summary>
            /// Ethernet UDP
            /// </summary>
            ETHERNET_UDP = 13,  // Ethernet 传输通道 UDP
            /// <summary>
            /// LEUP
            /// </summary>
            NET_LEUP = 14,  // NET NET LEUP
            /// <summary>
            /// RAI
            /// </summary>
            NET_RAI = 15,   // NET RAI
            /// <summary>
            /// Http
            /// </summary>
            NET_HTTP = 16,   // NET Http
            /// <summary>
            /// FileSys
            /// </summary>
            FILE_LOC = 17,      // File Ysytem Comm
            /// <summary>
            /// RS232 ADAPTER
            /// </summary>
            ADT_RS232 = 22,     // ADAPT USE RS232
            /// <summary>
            /// RS422 ADAPTER
            /// </summary>
            ADT_RS422 = 23,     // ADAPT USE RS422
            /// <summary>
            /// RS485 ADAPTER
            /// </summary>
            ADT_RS485 = 24      // ADAPT USE RS485
        }

        /// <summary>
        /// Create
        /// </summary>
        /// <param name="strDesc">Description</param>
        /// <returns>Instance</returns>
        public static CommAdapter Create(string strDesc)
        {
            // A null or empty descriptor yields null rather than an exception.
            if (string.IsNullOrEmpty(strDesc)) return null;

            // A descriptor rejected by Verification also yields null.
            if (!Verification(strDesc))
                return null;

            // Get Type
            CommType commType;
            // The type code is the text before the first ';', so "11;..." gives 11. With no ';',
            // IndexOf returns -1 and Substring throws. A non-numeric prefix makes int.Parse throw.
            // Both cases are caught and yield null.
            try
            {
                // The enum cast does not check that the number is a defined member, so any integer
                // prefix passes, for example 18 or -1.
                commType = (CommType)int.Parse(strDesc.Substring(0, strDesc.IndexOf(";", StringComparison.Ordinal)));
            }
            catch
            {
                // Error
                return null;
            }

            // Every descriptor that passes the checks above gets a StubAdapter holding the full
            // descriptor text.
            return new StubAdapter(strDesc);
        }
    }
}
