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
                // Verification has already checked that the number is a defined member.
                commType = (CommType)int.Parse(strDesc.Substring(0, strDesc.IndexOf(";", StringComparison.Ordinal)));
            }
            catch
            {
                // Error
                return null;
            }

            // The type code picks the adapter, which reads its fields from the full descriptor text.
            // A type with no adapter of its own gets a StubAdapter.
            switch (commType)
            {
                case CommType.RS232:
                case CommType.RS422:
                case CommType.RS485:
                case CommType.USB_CDC:
                case CommType.USB_F35:
                case CommType.ADT_RS232:
                case CommType.ADT_RS422:
                case CommType.ADT_RS485:
                    return new UartAdapter(strDesc);
                case CommType.TCP_IP_CLIENT:
                case CommType.ETHERNET_TCP:
                    return new TcpAdapter(strDesc);
                case CommType.ETHERNET_UDP:
                    return new UdpAdapter(strDesc);
                default:
                    return new StubAdapter(strDesc);
            }
        }

        /// <summary>
        /// Verification
        /// </summary>
        /// <param name="strDesc">Description</param>
        /// <returns>True when the text before the first ';' is the number of a defined type</returns>
        private static bool Verification(string strDesc)
        {
            int index = strDesc.IndexOf(";", StringComparison.Ordinal);
            return index > 0
                   && int.TryParse(strDesc.Substring(0, index), out var type)
                   && Enum.IsDefined(typeof(CommType), type);
        }
    }
}
