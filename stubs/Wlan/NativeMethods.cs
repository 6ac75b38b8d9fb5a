// Stand-in for the Wlan Native Wi-Fi wrapper: the wlanapi.dll calls (Windows only).
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Wlan
{
    internal static class NativeMethods
    {
        public const int ClientVersion = 2;
        public const int NotificationSourceAcm = 0x08;

        public delegate void WlanNotificationCallback(IntPtr notificationData, IntPtr context);

        [DllImport("wlanapi.dll")]
        public static extern int WlanOpenHandle(int clientVersion, IntPtr reserved, out int negotiatedVersion, out IntPtr clientHandle);

        [DllImport("wlanapi.dll")]
        public static extern int WlanEnumInterfaces(IntPtr clientHandle, IntPtr reserved, out IntPtr interfaceList);

        [DllImport("wlanapi.dll")]
        public static extern int WlanGetAvailableNetworkList(IntPtr clientHandle, ref Guid interfaceGuid, int flags, IntPtr reserved, out IntPtr availableNetworkList);

        [DllImport("wlanapi.dll")]
        public static extern int WlanRegisterNotification(IntPtr clientHandle, int notificationSource, bool ignoreDuplicate,
            WlanNotificationCallback callback, IntPtr context, IntPtr reserved, out int previousNotificationSource);

        [DllImport("wlanapi.dll", CharSet = CharSet.Unicode)]
        public static extern int WlanSetProfile(IntPtr clientHandle, ref Guid interfaceGuid, int flags, string profileXml,
            string allUserProfileSecurity, bool overwrite, IntPtr reserved, out int reasonCode);

        [DllImport("wlanapi.dll")]
        public static extern int WlanConnect(IntPtr clientHandle, ref Guid interfaceGuid, ref WlanConnectionParameters parameters, IntPtr reserved);

        [DllImport("wlanapi.dll")]
        public static extern void WlanFreeMemory(IntPtr memory);

        public static void ThrowOnError(int code)
        {
            if (code != 0)
                throw new Win32Exception(code);
        }

        /// <summary>WLAN_INTERFACE_INFO.</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WlanInterfaceInfo
        {
            public Guid InterfaceGuid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string InterfaceDescription;
            public WlanInterfaceState State;
        }

        /// <summary>WLAN_NOTIFICATION_DATA.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NotificationHeader
        {
            public int NotificationSource;
            public int NotificationCode;
            public Guid InterfaceGuid;
            public int DataSize;
            public IntPtr Data;
        }

        /// <summary>WLAN_CONNECTION_PARAMETERS.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct WlanConnectionParameters
        {
            public int ConnectionMode;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string Profile;
            public IntPtr Dot11Ssid;
            public IntPtr DesiredBssidList;
            public int BssType;
            public int Flags;
        }
    }
}
