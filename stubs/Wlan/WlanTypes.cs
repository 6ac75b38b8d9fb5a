// Stand-in for the Wlan Native Wi-Fi wrapper: the Native Wi-Fi data the callers see, laid out as
// wlanapi.dll hands it over.
using System.Runtime.InteropServices;
using System.Text;

#pragma warning disable 0169, 0649 // fields filled by marshalling

namespace Wlan
{
    /// <summary>WLAN_INTERFACE_STATE.</summary>
    public enum WlanInterfaceState
    {
        NotReady = 0,
        Connected = 1,
        AdHocNetworkFormed = 2,
        Disconnecting = 3,
        Disconnected = 4,
        Associating = 5,
        Discovering = 6,
        Authenticating = 7
    }

    /// <summary>The auto-configuration module's notification codes (WLAN_NOTIFICATION_ACM) that carry connection data.</summary>
    public enum WlanNotificationCodeAcm
    {
        ConnectionStart = 9,
        ConnectionComplete = 10,
        ConnectionAttemptFail = 11,
        Disconnecting = 20,
        Disconnected = 21
    }

    /// <summary>DOT11_SSID: a network name of up to 32 bytes.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Dot11Ssid
    {
        private uint length;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        private byte[] bytes;

        /// <summary>The name as text (UTF-8); empty for a hidden network.</summary>
        public string SSID => bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes, 0, (int)System.Math.Min(length, 32));
    }

    /// <summary>WLAN_AVAILABLE_NETWORK: one network seen by an interface.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct WlanAvailableNetwork
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        internal string profileName;
        public Dot11Ssid dot11Ssid;
        internal int dot11BssType;
        internal uint numberOfBssids;
        internal bool networkConnectable;
        internal int notConnectableReason;
        internal uint numberOfPhyTypes;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        internal int[] dot11PhyTypes;
        internal bool morePhyTypes;
        /// <summary>Signal quality, 0 to 100.</summary>
        internal uint wlanSignalQuality;
        internal bool securityEnabled;
        internal int dot11DefaultAuthAlgorithm;
        internal int dot11DefaultCipherAlgorithm;
        internal uint flags;
        internal uint reserved;
    }

    /// <summary>WLAN_NOTIFICATION_DATA as the callers read it.</summary>
    public struct WlanNotificationData
    {
        internal int notificationSource;
        public int notificationCode;
        internal System.Guid interfaceGuid;
    }

    /// <summary>WLAN_CONNECTION_NOTIFICATION_DATA (without the trailing profile XML).</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct WlanConnectionNotificationData
    {
        internal int wlanConnectionMode;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        internal string profileName;
        internal Dot11Ssid dot11Ssid;
        internal int dot11BssType;
        internal bool securityEnabled;
        internal int wlanReasonCode;
        internal uint flags;
    }
}
