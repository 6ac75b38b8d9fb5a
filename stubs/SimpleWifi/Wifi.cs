// Stand-in for SimpleWifi (Wifi): lists the Wi-Fi networks in reach and tells when a connection
// comes up or goes down, through the Windows Native Wi-Fi API (the Wlan stand-in).
using System;
using System.Collections.Generic;
using System.Linq;
using Wlan;

namespace SimpleWifi
{
    public class Wifi
    {
        private readonly WlanClient client = new WlanClient();

        public Wifi()
        {
            foreach (WlanClient.WlanInterface wlanInterface in client.Interfaces)
                wlanInterface.WlanConnectionNotification += OnConnectionNotification;
        }

        /// <summary>Raised, on a system thread, with Connected when a connection completes and Disconnected when one ends.</summary>
        public event EventHandler<WifiStatusEventArgs> ConnectionStatusChanged;

        /// <summary>The networks every interface sees, one per name (an entry with a stored profile first).</summary>
        public List<AccessPoint> GetAccessPoints()
        {
            var accessPoints = new List<AccessPoint>();
            foreach (WlanClient.WlanInterface wlanInterface in client.Interfaces)
            {
                accessPoints.AddRange(wlanInterface.GetAvailableNetworkList(0)
                    .GroupBy(n => n.dot11Ssid.SSID)
                    .Select(g => new AccessPoint(wlanInterface, g.OrderByDescending(n => !string.IsNullOrEmpty(n.profileName)).First())));
            }
            return accessPoints;
        }

        private void OnConnectionNotification(WlanNotificationData notifyData, WlanConnectionNotificationData connNotifyData)
        {
            if (notifyData.notificationCode == (int)WlanNotificationCodeAcm.ConnectionComplete)
                ConnectionStatusChanged?.Invoke(this, new WifiStatusEventArgs(WifiStatus.Connected));
            else if (notifyData.notificationCode == (int)WlanNotificationCodeAcm.Disconnected)
                ConnectionStatusChanged?.Invoke(this, new WifiStatusEventArgs(WifiStatus.Disconnected));
        }
    }
}
