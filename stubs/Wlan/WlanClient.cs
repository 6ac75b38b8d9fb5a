// Stand-in for the Wlan Native Wi-Fi wrapper (WlanClient): a session with the Windows WLAN
// service, its wireless interfaces and their connection notifications (wlanapi.dll, Windows only).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace Wlan
{
    public class WlanClient
    {
        private readonly IntPtr clientHandle;
        private readonly Dictionary<Guid, WlanInterface> interfaces = new Dictionary<Guid, WlanInterface>();
        // Kept in a field so the collector leaves the callback alive while wlanapi.dll holds it.
        private readonly NativeMethods.WlanNotificationCallback notificationCallback;

        public WlanClient()
        {
            NativeMethods.ThrowOnError(NativeMethods.WlanOpenHandle(NativeMethods.ClientVersion, IntPtr.Zero, out _, out clientHandle));
            notificationCallback = OnNotification;
            NativeMethods.ThrowOnError(NativeMethods.WlanRegisterNotification(clientHandle, NativeMethods.NotificationSourceAcm, false,
                notificationCallback, IntPtr.Zero, IntPtr.Zero, out _));
        }

        /// <summary>The wireless interfaces present now; an interface seen before is the same object as before.</summary>
        public WlanInterface[] Interfaces
        {
            get
            {
                NativeMethods.ThrowOnError(NativeMethods.WlanEnumInterfaces(clientHandle, IntPtr.Zero, out IntPtr list));
                try
                {
                    int count = Marshal.ReadInt32(list);
                    int size = Marshal.SizeOf(typeof(NativeMethods.WlanInterfaceInfo));
                    var result = new List<WlanInterface>();
                    lock (interfaces)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            var info = (NativeMethods.WlanInterfaceInfo)Marshal.PtrToStructure(list + 8 + i * size, typeof(NativeMethods.WlanInterfaceInfo));
                            if (!interfaces.TryGetValue(info.InterfaceGuid, out WlanInterface wlanInterface))
                                interfaces[info.InterfaceGuid] = wlanInterface = new WlanInterface(this, info.InterfaceGuid);
                            wlanInterface.Update(info);
                            result.Add(wlanInterface);
                        }
                    }
                    return result.ToArray();
                }
                finally
                {
                    NativeMethods.WlanFreeMemory(list);
                }
            }
        }

        private void OnNotification(IntPtr data, IntPtr context)
        {
            var header = (NativeMethods.NotificationHeader)Marshal.PtrToStructure(data, typeof(NativeMethods.NotificationHeader));
            if (header.NotificationSource != NativeMethods.NotificationSourceAcm || !Enum.IsDefined(typeof(WlanNotificationCodeAcm), header.NotificationCode))
                return;
            WlanInterface wlanInterface;
            lock (interfaces)
                interfaces.TryGetValue(header.InterfaceGuid, out wlanInterface);
            if (wlanInterface == null)
                return;
            var connection = new WlanConnectionNotificationData();
            if (header.Data != IntPtr.Zero && header.DataSize >= Marshal.SizeOf(typeof(WlanConnectionNotificationData)))
                connection = (WlanConnectionNotificationData)Marshal.PtrToStructure(header.Data, typeof(WlanConnectionNotificationData));
            var notification = new WlanNotificationData
            {
                notificationSource = header.NotificationSource,
                notificationCode = header.NotificationCode,
                interfaceGuid = header.InterfaceGuid
            };
            wlanInterface.OnConnectionNotification(notification, connection);
        }

        public class WlanInterface
        {
            private readonly WlanClient client;
            private Guid interfaceGuid;

            public delegate void WlanConnectionNotificationEventHandler(WlanNotificationData notifyData, WlanConnectionNotificationData connNotifyData);

            internal WlanInterface(WlanClient client, Guid interfaceGuid)
            {
                this.client = client;
                this.interfaceGuid = interfaceGuid;
            }

            /// <summary>Raised, on a system thread, when a connection on this interface starts, completes, fails or ends.</summary>
            public event WlanConnectionNotificationEventHandler WlanConnectionNotification;

            public Guid InterfaceGuid => interfaceGuid;

            public string InterfaceDescription { get; private set; }

            /// <summary>The state when the interfaces were last listed.</summary>
            public WlanInterfaceState InterfaceState { get; private set; }

            /// <summary>The adapter's connection name (as in the network settings), else its description.</summary>
            public string InterfaceName =>
                NetworkInterface.GetAllNetworkInterfaces()
                    .FirstOrDefault(n => string.Equals(n.Id, interfaceGuid.ToString("B"), StringComparison.OrdinalIgnoreCase))?.Name
                ?? InterfaceDescription;

            /// <summary>The networks this interface sees; flags as WlanGetAvailableNetworkList takes them (0 for the plain list).</summary>
            public WlanAvailableNetwork[] GetAvailableNetworkList(int flags)
            {
                NativeMethods.ThrowOnError(NativeMethods.WlanGetAvailableNetworkList(client.clientHandle, ref interfaceGuid, flags, IntPtr.Zero, out IntPtr list));
                try
                {
                    int count = Marshal.ReadInt32(list);
                    int size = Marshal.SizeOf(typeof(WlanAvailableNetwork));
                    var networks = new WlanAvailableNetwork[count];
                    for (int i = 0; i < count; i++)
                        networks[i] = (WlanAvailableNetwork)Marshal.PtrToStructure(list + 8 + i * size, typeof(WlanAvailableNetwork));
                    return networks;
                }
                finally
                {
                    NativeMethods.WlanFreeMemory(list);
                }
            }

            /// <summary>Stores a profile (WLAN profile XML) for this interface.</summary>
            internal void SetProfile(string profileXml, bool overwrite)
            {
                NativeMethods.ThrowOnError(NativeMethods.WlanSetProfile(client.clientHandle, ref interfaceGuid, 0, profileXml, null, overwrite, IntPtr.Zero, out _));
            }

            /// <summary>Starts connecting with a stored profile; the outcome arrives as a WlanConnectionNotification.</summary>
            internal void Connect(string profileName)
            {
                // Connection mode 0 (connect with a stored profile) and BSS type 1
                // (infrastructure) are fixed in this stub, while the library's Connect takes both
                // as arguments.
                var parameters = new NativeMethods.WlanConnectionParameters { ConnectionMode = 0, Profile = profileName, BssType = 1 };
                NativeMethods.ThrowOnError(NativeMethods.WlanConnect(client.clientHandle, ref interfaceGuid, ref parameters, IntPtr.Zero));
            }

            internal void Update(NativeMethods.WlanInterfaceInfo info)
            {
                InterfaceDescription = info.InterfaceDescription;
                InterfaceState = info.State;
            }

            internal void OnConnectionNotification(WlanNotificationData notifyData, WlanConnectionNotificationData connNotifyData)
            {
                WlanConnectionNotification?.Invoke(notifyData, connNotifyData);
            }
        }
    }
}
